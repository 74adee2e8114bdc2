/*
 * Maps ContacterInfo to the SUPPLIER_CONTRACTER_INFO table for DapperExtensions.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 供应商/客户联系人自定义映射
    /// </summary>
    public class CustomContacterInfoMapper : ClassMapper<ContacterInfo>
    {
        public CustomContacterInfoMapper()
        {
            Table("SUPPLIER_CONTRACTER_INFO");

            this.Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            this.Map(f => f.IsDeleted).Column("IsDeleted");
            this.Map(f => f.AddedTime).Column("AddedTime");
            this.Map(f => f.UpdatedTime).Column("UpdatedTime");

            // Only name, phone, email and supplier number are mapped; mobile, fax, IsMain and
            // FK_SUPPLIER_ID have no column in this mapping.
            this.Map(f => f.ContacterName).Column("ContacterName");
            this.Map(f => f.TelNo).Column("TelNo");
            this.Map(f => f.Email).Column("Email");
            this.Map(f => f.FK_SUPPLIER_NO).Column("FK_SUPPLIER_NO");
        }
    }
}
