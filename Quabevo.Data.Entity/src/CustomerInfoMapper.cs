/*
 * Maps the customer entity onto the CUSTOMER_INFO table for DapperExtensions. Each mapped property
 * uses a column of the same name, and Id is the database-generated key.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 客户信息映射
    /// </summary>
    public class CustomerInfoMapper : ClassMapper<CustomerInfo>
    {

        public CustomerInfoMapper()
        {
            Table("CUSTOMER_INFO");
            // As an Identity key, Id is omitted from INSERT statements and filled from the
            // generated value after the insert.
            Map(m => m.Id).Column("Id").Key(KeyType.Identity);//主键，标识列
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.CustomerNo).Column("CustomerNo");//客户编号
            Map(f => f.CustomerName).Column("CustomerName");//客户名称
            Map(f => f.Remarks).Column("Remarks");//备注
            Map(f => f.PropValue1).Column("PropValue1");
            Map(f => f.PropValue2).Column("PropValue2");
            Map(f => f.PropValue3).Column("PropValue3");
            Map(f => f.PropValue4).Column("PropValue4");
            Map(f => f.PropValue5).Column("PropValue5");
        }

    }
}
