/*
 * Bill attachment entity. It adds the bill-number foreign key to AttachmentInfo and offers Copy to
 * duplicate an attachment into a new, unlinked record. The mapper below binds it to
 * BILL_ATTACHMENT_INFO.
 */
using DapperExtensions;
using DapperExtensions.Mapper;
using System.Linq.Expressions;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 单据附件信息实体类
    /// </summary>
    public class AttachmentInfoOfBill : AttachmentInfo
    {
        /// <summary>
        /// 外键，单据编号
        /// </summary>
        public string fkBILLNO { get; set; }


        /// <summary>
        /// Wraps fkBILLNO. Only writes through this property raise a change notification; assigning
        /// fkBILLNO directly does not.
        /// </summary>
        public virtual string FK_BILL_NO {
            get { return fkBILLNO; }
            set {
                fkBILLNO = value;
                this.NotifyOfPropertyChange(()=>FK_BILL_NO);
            }
        }

        /// <summary>
        /// Keeps only name, path and type, while Id, RELATIONID and FK_BILL_NO stay at their
        /// defaults. InfoPath is read through its getter, so a path containing QuabevoData arrives
        /// already re-rooted.
        /// </summary>
        public static AttachmentInfoOfBill Copy(AttachmentInfoOfBill info)
        {
            return new AttachmentInfoOfBill
            {
                 InfoName = info.InfoName,
                 InfoPath = info.InfoPath,
                 InfoType = info.InfoType
            };
        }

    }
    /// <summary>
    /// 单据附件信息实体的dapper映射类
    /// </summary>
    public class CustomAttachmentInfoOfBillMapper : ClassMapper<AttachmentInfoOfBill>
    {
        /// <summary>
        /// Id is an identity key that the database assigns. RELATIONID has no column here.
        /// </summary>
        public CustomAttachmentInfoOfBillMapper()
        {
            this.Table("BILL_ATTACHMENT_INFO");
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.InfoType).Column("InfoType");
            Map(f => f.InfoName).Column("InfoName");
            Map(f => f.InfoPath).Column("InfoPath");
            Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
        }
    }
}
