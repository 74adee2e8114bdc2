using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// 单据附件信息实体类
    /// </summary>
    public class AttachmentInfoOfBill : AttachmentInfo
    {
        private string _fkBillNo;

        /// <summary>
        /// 外键，单据编号
        /// </summary>
        public virtual string FK_BILL_NO
        {
            get { return _fkBillNo; }
            set
            {
                _fkBillNo = value;
                this.NotifyOfPropertyChange(() => FK_BILL_NO);
            }
        }

        /// <summary>
        /// Copies only name, path and type. Id and FK_BILL_NO stay unset, so the copy can be
        /// attached to a different bill.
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
}
