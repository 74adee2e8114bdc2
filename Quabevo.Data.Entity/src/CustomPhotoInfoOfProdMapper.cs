/*
 * Maps product photos to PROD_PHOTO_INFO. Besides the attachment columns it also stores IsDeleted,
 * AddedTime and UpdatedTime. Because PhotoInfoOfProd has its own mapper, photos go to this table
 * rather than PROD_ATTACHMENT_INFO.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomPhotoInfoOfProdMapper : ClassMapper<PhotoInfoOfProd>
    {
        public CustomPhotoInfoOfProdMapper()
            : base()
        {
            Table("PROD_PHOTO_INFO");
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.InfoName).Column("InfoName");
            Map(f => f.InfoPath).Column("InfoPath");
            Map(f => f.InfoType).Column("InfoType");
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.RELATIONID).Column("FK_RELATION_ID");
        }
    }
}
