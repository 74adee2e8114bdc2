using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// Brief summary of a business document: number and type, plus the ids of its published copy
    /// on the Quabevo platform.
    /// </summary>
    public class LightBillInfo : NotifyEntity
    {
        private string _billNo;
        private decimal _billtype;

        public virtual string BillNo
        {
            get { return _billNo; }
            set
            {
                _billNo = value;
                NotifyOfPropertyChange(() => BillNo);
            }
        }

        /// <summary>
        /// 单据类型：1 请购单、2 询价单、3 报价单、4 订货单、5 收货单、6 付款记录、7 退货单、7.5 盘点单、8 入库单、9 出库单、10 销售订单
        /// </summary>
        public virtual decimal BillType
        {
            get { return _billtype; }
            set
            {
                _billtype = value;
                NotifyOfPropertyChange(() => BillType);
            }
        }

        public virtual long QuabevoUserId { set; get; }

        public virtual long QuabevoBillId { set; get; }

        public virtual bool IsQuabevoDeleted { set; get; }
    }
}
