/*
 * A product photo record whose New and Copy hide the base versions. Copy takes only name, path and
 * type, leaving IsDeleted, AddedTime, UpdatedTime, Id and RELATIONID at their defaults.
 */
namespace Quabevo.Data.Entity
{
    public class PhotoInfoOfProd : AttachmentInfoOfProd
    {
        public static new PhotoInfoOfProd New()
        {
            return new PhotoInfoOfProd();
        }

        public static new PhotoInfoOfProd Copy(PhotoInfoOfProd info)
        {
            var newInfo = PhotoInfoOfProd.New();
            newInfo.InfoName = info.InfoName;
            newInfo.InfoPath = info.InfoPath;
            newInfo.InfoType = info.InfoType;
            return newInfo;
        }
    }
}
