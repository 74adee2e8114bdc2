/*
 * Read-only detail view models for purchase requisition bills, plus a container view model that
 * supplies their list manager. The read model derives its modify flag and header image from the
 * current bill's status string. Its commands open other detail views through ViewManager, passing
 * the current bill. InitRead runs once per instance: it takes the list manager's collection view
 * from IocApp before handing over to the base. The only-read variant adds nothing beyond its
 * constructor.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.PurchaseRequisition.Repositories;
using Quabevo.Module.Interface.PurchaseRequisition.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Module.PurchaseRequisition.ViewModels
{
    #region ReadDetail

    //  只读请购单单据详细视图模型
    internal class ReadPurchaseRequisitionBillDetailViewModel : PurchaseRequisitionBillDetailViewModel,IReadPurchaseRequisitionBillDetailViewModel
        
    {
        #region Properties

        /// <summary>
        /// Looks only at the status string, while Modify looks at the purchase order bills, so the
        /// two checks can disagree.
        /// </summary>
        public bool CanModify
        {
            get { return _currentInfo.Status != "已订购"; }
        }

        /// <summary>
        /// False when there is no current bill or it has no subordinate entries.
        /// </summary>
        public override bool IsDisplayOpenRelevantBill
        {
            get
            {
                return CurrentInfo != null && (CurrentInfo.SubordinateInfos != null &&
                                               CurrentInfo.SubordinateInfos.Count > 0);
            }
        }

        public virtual string HeaderImage
        {
            
            // Uses the same two image URIs as the status converter's image mode.
            get { return _currentInfo.Status == "已订购" ? "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderAlready.png" : "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/orderNo.png"; }
        }
        #endregion 

        #region Ctor

        public ReadPurchaseRequisitionBillDetailViewModel(IPurchaseRequisitionBillRepository purchaseRequisitionbillRepository)
            : base(purchaseRequisitionbillRepository)
        {
            DetailViewModelMode = DetailViewModelMode.Read;
        }

        #endregion

        #region Overrides

        protected override void OnActivate()
        {
            base.OnActivate();
            // Raised after base activation so that bindings on the current bill refresh each time
            // the view is activated.
            NotifyCurrentChanged();
        }

     
        public override void InitRead(object obj)
        {
            // A second call returns here, so the bill loaded first stays current.
            if (_currentInfo != null) return;
            // The list manager's collection view is stored before base.InitRead runs.
            _infoCollectionView = IocApp.Get<IPurchaseRequisitionBillListManagerViewModel>().InfoCollectionView;

            base.InitRead(obj);
        }
        #endregion

        #region commands methods

        #region Modify

        public override void Modify()
        {

            // When purchase order bills exist, the warning is shown and the method returns
            // whatever the user answers, so no modify view opens.
            if (_currentInfo != null && _currentInfo.PurchaseOrderBillInfos.IsHavingItems())
            {
                MessageDialogView.ShowWarning(SelfView, "该请购单已经发生了订购业务，不能进行修改！您可以查看相关单据！", MessageDialogButton.OKCancel);
                return;
            }

            ViewManager.ShowDetail<IPurchaseRequisitionBillDetailViewModel>(DetailViewModelMode.Modify, _currentInfo);


        }

        #endregion

        #region Copy

        public void Copy()
        {
            // Opens the editable detail view in New mode, seeded with the current bill.
            ViewManager.ShowDetail<IPurchaseRequisitionBillDetailViewModel>(DetailViewModelMode.New, _currentInfo);
        }

        #endregion

        #region Order

        public void Order()
        {
            bool showOrderForm = true;
            // The order form opens when there are no purchase order bills, or when the warning
            // returns anything other than OK.
            if (_currentInfo.PurchaseOrderBillInfos.IsHavingItems())
                if (MessageDialogView.ShowWarning(SelfView, "该单据已经发生过订购业务，确定要继续订购吗？", MessageDialogButton.OK) == MessageDialogResult.OK)
                    showOrderForm = false;
            if (showOrderForm)
                ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New, _currentInfo);
        }

        #endregion

        #region Inquire

        public void Inquire()
        {
            // Opens a new inquiry bill detail, seeded with the current bill.
            ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.New, _currentInfo);
        }

        #endregion

        #endregion
    }

    #endregion

    #region ContainerViewModel

     /// <summary>
     /// Resolves the purchase requisition list manager as its required child on first access.
     /// </summary>
     internal class ContainerPurchaseRequisitionBillManagerViewModel :
        ContainerManagerViewModel<Domain.Modules.Bills.PurchaseRequisitionBillInfo>,IContainerPurchaseRequisitionBillManagerViewModel
     {

         #region Implementation of IContainerManagerViewModel

         /// <summary>
         /// 获取列表管理者视图模型
         /// </summary>
         /// <value></value>
         ///
         /// <returns>
         /// 一个 <see cref="T:Quabevo.Core.ViewModelComponent.ViewModels.IListManagerViewModel"/> 的实例，代表一个列表视图的管理者视图模型
         /// </returns>
         /// 
         /// <remarks>
         /// 所有的容器管理器必须有一个类型为列表管理者的子视图模型
         /// </remarks>
         private IListManagerViewModel _listManagerViewModel;
         public override IListManagerViewModel ListManagerViewModel
         {
             get
             {
                 // The first access resolves the list manager from IocApp and caches it, so later
                 // calls return the same instance.
                 return _listManagerViewModel ??
                        (_listManagerViewModel = IocApp.Get<IPurchaseRequisitionBillListManagerViewModel>());
             }
         }

         #endregion
     }

    #endregion

    #region OnlyReadDetail

    //  请购单详情只读视图模型
    internal class OnlyReadPurchaseRequisitionBillDetailViewModel:ReadPurchaseRequisitionBillDetailViewModel,IOnlyReadPurchaseRequisitionBillDetailViewModel
    {
        #region Ctor

        /// <summary>
        /// Adds nothing of its own and inherits all read-only behavior and commands.
        /// </summary>
        public OnlyReadPurchaseRequisitionBillDetailViewModel(IPurchaseRequisitionBillRepository purchaseRequisitionbillRepository)
            : base(purchaseRequisitionbillRepository)
        {
        }
        #endregion
    }

    #endregion
}
