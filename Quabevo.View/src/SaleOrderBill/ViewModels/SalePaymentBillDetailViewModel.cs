/*
 * Edits one sale payment record inside the sale order container: either a new one taken from the
 * info handed in, or an existing one being modified. It saves the record through the sale payment
 * request. LoadNewInfo and LoadModifyInfo each run the base loader and then AddSubscribeNotify. A
 * successful save shows a success message. If the container is inactive, the view then just
 * closes; otherwise the saved record goes to ActionWhenTryClose and the container's selection
 * content control is closed.
 */
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.SaleOrderBill;
using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    /// <summary>
    /// 销售单据收款详细ViewModel
    /// </summary>
    public class SalePaymentBillDetailViewModel : DetailViewModel<SalePaymentBillInfo>, ISalePaymentBillDetailViewModel
    {
        #region 属性：ContainerViewModel 容器ViewModel
        /// <summary>
        /// 容器ViewModel
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerSaleOrderBillManagerViewModel>(); }
        }
        #endregion
        #region 重写：OnInitialize 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        protected override void OnInitialize()
        {
            DisplayName = GetLanguageValue("CollectAmount");
            base.OnInitialize();
        }
        #endregion

        public override void LoadNewInfo()
        {
            // The record to create comes from AnotherInfo, and it is assigned before
            // base.LoadNewInfo runs. The as-cast leaves CurrentInfo null if AnotherInfo is not a
            // SalePaymentBillInfo.
            CurrentInfo = this.AnotherInfo as SalePaymentBillInfo;
            base.LoadNewInfo();
            AddSubscribeNotify();
        }

        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();
            AddSubscribeNotify();
        }

        #region 方法：OnSave 保存
        /// <summary>
        /// 保存
        /// </summary>
        protected override void OnSave()
        {
            this.QuabevoRequest(() =>
            {
                // New mode posts through SaveNew and Modify mode through SaveEdit, both keyed by
                // the record's FK_BILL_NO; any other mode returns null instead of a request.
                if (DetailViewModelMode == DetailViewModelMode.New)
                {
                    return QuabevoSalePaymentRequestInfo.SaveNew(CurrentInfo.FK_BILL_NO, CurrentInfo);
                }
                else if (DetailViewModelMode == DetailViewModelMode.Modify)
                {
                    return QuabevoSalePaymentRequestInfo.SaveEdit(CurrentInfo.FK_BILL_NO, CurrentInfo);
                }
                else
                {
                    return null;
                }
            },
            x =>
            {
                // Runs after the request succeeds. The message key follows the mode: New shows
                // Message_NewSuccessfully, and any other mode shows Message_ModifySuccessfully.
                _savedSuccess = true;
                var text = LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New ?
                                                                 "Message_NewSuccessfully" :
                                                                 "Message_ModifySuccessfully");
                ContainerViewModel.MessagePopUpPanel.Show(text);
                // When the container is not active, the view closes and returns early, so
                // ActionWhenTryClose is not invoked on this path.
                if (!ContainerViewModel.IsActive)
                {
                    TryClose();
                    return;
                }
                if (ActionWhenTryClose != null)
                {
                    // _savedSuccess was set true just above, so the callback always receives
                    // CurrentInfo here, never null.
                    ActionWhenTryClose(_savedSuccess ? CurrentInfo : null);
                }
                // Cleared after the call so that this save invokes the callback at most once.
                ActionWhenTryClose = null;
                this.TryDeactivate(true);
                ContainerViewModel.CloseSelectionContentControl();
            });
        }
        #endregion

        #region Cancel 取消
        /// <summary>
        /// 取消
        /// </summary>
        public override void Cancel()
        {
            // CanLeave is consulted only when a container is available; if it returns false the
            // view stays open, otherwise TryClose runs.
            if (ContainerViewModel != null)
            {
                if (!CanLeave())
                {
                    return;
                }
            }
            TryClose();
        }
        #endregion

        #region 回车按键 标记为已处理
        /// <summary>
        /// 回车按键 标记为已处理
        /// </summary>
        public void KeyDown(KeyEventArgs e)
        {
            // Marking Return as handled stops the Enter key from going on to further handlers.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }
        #endregion
    }
}
