/*
 * Maps product attachments to PROD_ATTACHMENT_INFO for DapperExtensions. Id is an identity key
 * that the database assigns, and RELATIONID is stored in the FK_RELATION_ID column.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomAttachmentInfoOfProdMapper : ClassMapper<AttachmentInfoOfProd>
    {
        public CustomAttachmentInfoOfProdMapper()
            : base()
        {
            Table("PROD_ATTACHMENT_INFO");
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.InfoName).Column("InfoName");
            Map(f => f.InfoPath).Column("InfoPath");
            Map(f => f.InfoType).Column("InfoType");
            Map(f => f.RELATIONID).Column("FK_RELATION_ID");
        }
    }
}
