/*
 * Shows a single purchase requisition read-only and sends the user on to other bill screens.
 * InitRead loads a bill only once and takes its collection view from the list manager. The status
 * string of _currentInfo then picks the header image, decides which screen Modify opens, and
 * decides whether Order asks for confirmation. Activation and NotifyCurrentChanged re-raise
 * notifications for the status-dependent properties so that bindings read them again.
 */
using Quabevo.Core.Container;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.PurchaseRequisitionBill;

namespace Quabevo.View.PurchaseRequisitionBill.ViewModels
{
    internal class ReadPurchaseRequisitionBillDetailViewModel : PurchaseRequisitionBillDetailViewModel, IReadPurchaseRequisitionBillDetailViewModel
    {
        #region 属性
        /// <summary>
        /// 是否能修改
        /// </summary>
        public bool CanModify
        {
            // Constant true, so this property never disables the modify action. Modify itself
            // returns early when no bill is loaded.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 标题图片
        /// </summary>
        public string HeaderImage
        {
            get
            {
                string result = string.Empty;
                // A status other than the three handled below leaves result as an empty string.
                switch (_currentInfo.Status)
                {
                    case "全部订购":
                        result = "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/AllOrder.png";
                        break;
                    case "未订购":
                        result = "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderNo.png";
                        break;
                    case "部分订购":
                        result = "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderPart.png";
                        break;
                }
                return result;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="purchaseRequisitionService">采购申请业务类</param>
        /// <param name="sysAdminParamService">行政参数业务类</param>
        /// <param name="commonParamService">公共参数业务类</param>
        public ReadPurchaseRequisitionBillDetailViewModel(Data.Service.IPurchaseRequisitionService purchaseRequisitionService,
                                                   Data.Service.ISysAdminParamService sysAdminParamService, Data.Service.ICommonParamService commonParamService, Data.Service.IProdInfoService prodInfoService, Data.Service.IOutWarehouseBillInfoService outWarehouseBillInfoService, Data.Service.IPurchaseOrderService purchaseOrderService)
            : base(purchaseRequisitionService, sysAdminParamService, commonParamService,prodInfoService, outWarehouseBillInfoService,purchaseOrderService)
        {
            // Set after the base constructor, so it overrides any mode assigned there.
            DetailViewModelMode = Core.ViewModelComponent.ViewModels.DetailViewModelMode.ReadOnly;
        }
        #endregion

        #region 公共函数
        /// <summary>
        /// 激活时触发
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            //激活时，刷新相关属性通知
            NotifyCurrentChanged();
        }

        public override void InitRead(object obj)
        {
            // Once a bill is loaded, further calls are ignored and the view keeps the first bill
            // it read.
            if (_currentInfo != null)//已有当前单据时，不执行读取详细信息方法
                return;

            // Resolved through ClassFactory and assigned before base.InitRead, so the field is
            // already set when the base reading runs.
            _infoCollectionView = ClassFactory.GetInstance<IPurchaseRequisitionBillListManagerViewModel>().InfoCollectionView;
            base.InitRead(obj);
        }

        /// <summary>
        /// 选中改变时触发
        /// </summary>
        public override void NotifyCurrentChanged()
        {
            // Only these three properties are re-announced here. Each one depends on the current
            // bill or its status.
            NotifyOfPropertyChange(() => IsDisplayOpenRelevantBill);
            NotifyOfPropertyChange(() => CanModify);
            NotifyOfPropertyChange(() => HeaderImage);
        }

        /// <summary>
        /// 修改方法
        /// </summary>
        public override void Modify()
        {
            if (_currentInfo == null)
                return;
            //未订购状态，调用修改；否则调用只能修改备注
            if (_currentInfo.Status == "未订购")
                Shell.Interface.ViewModels.ViewManager.ShowDetail<IPurchaseRequisitionBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.Modify, _currentInfo);
            else
                Shell.Interface.ViewModels.ViewManager.ShowDetail<IPartReadPurchaseRequisitionBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.Modify, _currentInfo);
        }
        /// <summary>
        /// 拷贝方法
        /// </summary>
        public override void Copy()
        {
            base.Copy();
            // After base.Copy, a new requisition is opened in New mode and handed the current
            // bill.
            Shell.Interface.ViewModels.ViewManager.ShowDetail<IPurchaseRequisitionBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.New, _currentInfo);
        }

        /// <summary>
        /// 订购方法
        /// </summary>
        public void Order()
        {
            // Only "全部订购" triggers the warning. Answering No stops here; any other answer, or any
            // other status, opens a new purchase order seeded with the current bill.
            if (_currentInfo.Status == "全部订购")
                if (Special.Theme.Views.MessageDialogView.ShowWarning(SelfView, "该单据已经发生过订购业务，确定要继续订购吗？") == Special.Theme.Views.MessageDialogResult.No)
                    return;
            Shell.Interface.ViewModels.ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.New, _currentInfo);
        }
        /// <summary>
        /// 询价方法
        /// </summary>
        public void Inquire()
        {
            // Opens a new inquiry bill from the current requisition without checking its status.
            Shell.Interface.ViewModels.ViewManager.ShowDetail<View.Interface.InquireBill.IInquireBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.New, _currentInfo);
        }

        /// <summary>
        /// 是否显示打开相关单据
        /// </summary>
        public override bool IsDisplayOpenRelevantBill
        {
            get
            {
                // Short-circuits on a null CurrentInfo, so the service is asked about relevant
                // bills only when a bill is loaded, and by its BillNo.
                return CurrentInfo != null && _purchaseRequisitionService.HasRelevantBill(CurrentInfo.BillNo);
            }  
        }

        #endregion
    }
}
