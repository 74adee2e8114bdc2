/*
 * A product attachment record. Copy builds a new instance carrying only the source's name, path
 * and type, so Id and RELATIONID stay at their defaults.
 */
namespace Quabevo.Data.Entity
{
    public class AttachmentInfoOfProd : AttachmentInfo
    {
        public static AttachmentInfoOfProd New()
        {
            return new AttachmentInfoOfProd();
        }

        public static AttachmentInfoOfProd Copy(AttachmentInfoOfProd info)
        {
            var newInfo = AttachmentInfoOfProd.New();
            newInfo.InfoName = info.InfoName;
            newInfo.InfoPath = info.InfoPath;
            newInfo.InfoType = info.InfoType;
            return newInfo;
        }
    }
}
