/*
 * Holds two per-product quantities of a purchase-order line, how much has been received and the
 * quantity at which delivery counts as complete. Both are nullable and raise change notifications.
 * A nested DapperExtensions map ties them and Id to their own table.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 订单产品列表，基本信息由ProdInfo类型代替
    /// </summary>
    public class SubProdInfoOfPurchaseOrder:NotifyEntity
    {
        private decimal? _receiverQuantity;
        private decimal? _deliveryCompletedQuantity;

        /// <summary>
        /// 入场数量
        /// </summary>
        public virtual decimal? ReceiverQuantity
        {
            get { return _receiverQuantity; }
            set
            {
                _receiverQuantity = value;
                NotifyOfPropertyChange(() => ReceiverQuantity);
            }
        }

        /// <summary>
        /// 到达合同数量时表明产品已入场完毕
        /// </summary>
        public virtual decimal? DeliveryCompletedQuantity
        {
            get { return _deliveryCompletedQuantity; }
            set { _deliveryCompletedQuantity = value;
            NotifyOfPropertyChange(() => DeliveryCompletedQuantity);
            }
        }


        /// <summary>
        /// This entity has no child collections, so there is nothing to rebuild.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }


        public class CustomSubProdInfoOfPurchaseOrderMapper
                    : DapperExtensions.Mapper.ClassMapper<SubProdInfoOfPurchaseOrder>
        {
            public CustomSubProdInfoOfPurchaseOrderMapper()
            {
                Table("BILL_PROD_INFO_OF_PURCHASE_ORDER");
                Map(f => f.ReceiverQuantity).Column("ReceiverQuantity");
                Map(f => f.DeliveryCompletedQuantity).Column("DeliveryCompletedQuantity");
                // Unlike the other maps here, Id is mapped as a plain column with no key type set.
                Map(f => f.Id).Column("Id");
            }
        }
    }
}
