using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Module.Bill.Base
{
    /// <summary>
    /// 业务单据容器列表管理ViewModel
    /// </summary>
    public class BussContainerManagerViewModel : ContainerManagerViewModel
    {
        /// <summary>
        /// 列表管理视图模型
        /// </summary>
        public override IListManagerViewModel ListManagerViewModel
        {
            // This container has no list of its own, so it always returns null.
            get { return null; }
        }

        /// <summary>
        /// 被激活调用
        /// </summary>
        protected override void OnActivate()
        {
            // Registers with the view manager before base activation, so the container can be
            // found while its children activate.
            ViewManager.AddContainer(this);
            base.OnActivate();
        }

        /// <summary>
        /// 写操作日志
        /// </summary>
        /// <param name="key">
        /// Id; XGPassword; Group; Employee; Terminal; Port; Role; BaseAction; BillPermission; BillParmeter; ChkCostingMethod;
        /// ChkCheck; ChkSaleBillAgo; ChkStore; ChkTransferBillAgo; ChkCashBillAgo; ChkOutputBillAgo; ChkAlarm; Warehouse;
        /// SupControlType; DataSource; DataSourceType; UOMGrp; UOM; BillType; PaymentTerm; CustSupManager; Project;
        /// Product; ProductGrp; StorageSpace; SequenceScheme; Rounding; Rounding; CurrencyRate; Theme;
        /// Actions; TranLog; Auth; Free; OrderBill; SaleOrder; QuoteOrder; InvBalAdj; InvBalAdjAgo; InOutStkBill;
        /// InOutStkBillAgo; SaleBill; SaleBillClear; SaleBillAgo; ProductionBill; ProductionBillAgo; StockTransitionBill; ArbitrageBill;
        /// ArbitrageBillAgo; CashFlowBill; CashFlowBillAgo; OutputBill; OutputBillAgo; HelpFile; AlarmLog; IOStkCheckBill; StkCheckBill
        /// </param>
        public void WriteBehaviorLog(string key)
        {
            // The key must be one of the log categories listed above.
            BehaviorLogAttribute.Write(key);
        }

        public override void DeactivateItem(IScreenViewModel item, bool close)
        {
            base.DeactivateItem(item, close);
            // Closes the container once every child slot is null after a deactivation, so an empty
            // tab container does not stay open.
            if (this.GetChildren().All(x => x == null))
            {
                TryClose();
            }
        }
    }
}
