/*
 * Maps supplier attachments to SUPPLIER_ATTACHMENT_INFO with the same columns as the product
 * attachment mapper: identity Id, name, path, type, and RELATIONID in FK_RELATION_ID.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomAttachmentInfoOfSupplierMapper : ClassMapper<AttachmentInfoOfSupplier>
    {
        public CustomAttachmentInfoOfSupplierMapper()
            : base()
        {
            Table("SUPPLIER_ATTACHMENT_INFO");
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.InfoName).Column("InfoName");
            Map(f => f.InfoPath).Column("InfoPath");
            Map(f => f.InfoType).Column("InfoType");
            Map(f => f.RELATIONID).Column("FK_RELATION_ID");
        }
    }
}
