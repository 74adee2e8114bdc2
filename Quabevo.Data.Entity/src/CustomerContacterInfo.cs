/*
 * Stores the contact people of a customer: each has a name and a phone number, and FK_CUSTOMER_NO
 * links it to the customer. Every setter raises a change event so bound views update. The mapper
 * tells DapperExtensions which table and columns hold these rows.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 客户的联系人
    /// </summary>
    public class CustomerContacterInfo : NotifyEntity
    {

        /// <summary>
        /// 联系人姓名
        /// </summary>
        public string ContacterName
        {
            get { return _contacterName; }
            set
            {
                _contacterName = value;
                NotifyOfPropertyChange(() => ContacterName);
            }
        }
        private string _contacterName;

        /// <summary>
        /// 联系人电话
        /// </summary>
        public string TelNo
        {
            get { return _telNo; }
            set
            {
                _telNo = value;
                NotifyOfPropertyChange(() => TelNo);
            }
        }

        private string _telNo;

        /// <summary>
        /// 客户编号，标识客户
        /// </summary>
        public string FK_CUSTOMER_NO
        {
            get { return _fkCustomerNo; }
            set
            {
                _fkCustomerNo = value;
                NotifyOfPropertyChange(() => FK_CUSTOMER_NO);
            }
        }

        private string _fkCustomerNo;

        /// <summary>
        /// The class has no collection properties, so there is nothing to reset.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }

    /// <summary>
    /// 客户的联系人数据映射
    /// </summary>
    public class CustomerContacterInfoMapper: ClassMapper<CustomerContacterInfo>
    {
        public CustomerContacterInfoMapper()
        {
            // The table name must match the database exactly, including the mixed case used here.
            Table("CUSTOMER_contacter_INFO");
            // The database assigns Id on insert; callers never set it.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            // IsDeleted, AddedTime and UpdatedTime are not declared in this class and come from
            // the base entity.
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.ContacterName).Column("ContacterName");
            Map(f => f.TelNo).Column("TelNo");
            Map(f => f.FK_CUSTOMER_NO).Column("FK_CUSTOMER_NO");
        }
    }
}
