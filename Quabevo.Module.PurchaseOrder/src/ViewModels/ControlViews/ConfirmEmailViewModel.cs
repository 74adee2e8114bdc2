/*
 * Confirms the supplier email address for a QuabevoSendToSupplierInfo before a send. ShowWindow
 * adopts the info held in _anotherInfo, fills Email from the purchase order bill or from the
 * supplier contact it names, then opens this view model as a dialog. Save copies Email onto the
 * current info, sets _savedSuccess, starts the send-to-supplier confirm task and closes.
 * ShowWindow must run first, because Save writes only to the info that ShowWindow adopted.
 */
using System.Linq;
using System.Windows.Controls;
using Quabevo.Core.Common.Message;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH.Linq;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Commands;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.Infrastructure.Encryption;
using Quabevo.Core.NH;
using Quabevo.Core.NH.UoW;
using Quabevo.Core.ViewModelComponent.Components;
using Quabevo.Domain.Modules.QuabevoInfo;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Jobs;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Domain.Modules.Users;
using Quabevo.Core.WPF.Infrastructure.Behaviours;
using Quabevo.Core.WPF.Infrastructure.Behaviours.Behaviours;
using Quabevo.Module.Bill.Base.ViewModels.ControlViews;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Infrastructure.ViewModels;
using Quabevo.Module.Infrastructure.BehaviorColumns.InfoListManager.DeletedInfoColumn;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Module.Infrastructure.Extensions;
using Caliburn.Micro;
using System.Windows.Controls.Primitives;

namespace Quabevo.Module.PurchaseOrder.ViewModels.ControlViews
{
    /// <summary>
    /// 操作员邮箱检查视图模型
    /// </summary>
    public class ConfirmEmailViewModel : DetailViewModel<QuabevoSendToSupplierInfo>, IConfirmEmailViewModel
    {
        private string _email;

        /// <summary>
        /// 邮箱地址
        /// </summary>
        public string Email
        {
            get { return _email; }
            // Plain setter that raises no change notification itself.
            set { _email = value; }
        }

        /// <summary>
        /// 发送按钮是否可用。
        /// </summary>
        public bool IsbtnSendEnabled
        {
            // Computed on every read, so it is true only while Email is neither null nor empty.
            get { return Email.IsNotNullOrEmpty();}
        }

        /// <summary>
        /// 名称。
        /// </summary>
        public override string DisplayName
        {
            get { return "邮箱地址确认"; }
            // The title is fixed, and assignments are ignored.
            set { }
        }

        /// <summary>
        /// 打开页面
        /// </summary>
        /// <param name="obj"></param>
        public void ShowWindow(object obj)
        {
            // _anotherInfo must be set before the call; otherwise the method returns without
            // showing anything.
            if (_anotherInfo is QuabevoSendToSupplierInfo)
            {
                _currentInfo = _anotherInfo as QuabevoSendToSupplierInfo;
            }
            else
                return;
            var purchaseorderBill = obj as PurchaseOrderBillInfo;
            // A non-bill argument also returns silently, but _currentInfo has already been
            // replaced by then.
            if (purchaseorderBill == null)
            {
                return;
            }
            // An email stored on the bill takes precedence over any contact lookup.
            if (purchaseorderBill.SupplierEmail.IsNotNullOrEmpty())
            {
                Email = purchaseorderBill.SupplierEmail;
            }
            else
            {
                var supplierRepository = IocApp.Get<ISupplierRepository>();
                if (supplierRepository != null)
                {
                    // Picks the first supplier contact whose name equals the bill's contact name,
                    // and no match leaves Email empty.
                    var supplierInfo = supplierRepository.GetMirror<SupplierInfo>(purchaseorderBill.SupplierInfo);
                    var contacterInfos = supplierInfo.ContacterInfos;
                    var tmps = contacterInfos.Where(contacter => contacter.ContacterName == purchaseorderBill.SupplierContacterName).ToList();
                    Email = tmps.Any() ? tmps.First().Email : string.Empty;
                }
                else
                {
                    Email = string.Empty;
                }
            }
            // Opens modally with Email already filled.
            ViewManager.ShowDialog(this);
        }


        /// <summary>
        /// 保存方法
        /// </summary>
        public override void Save()
        {
            // Validation errors abort the save without closing the dialog.
            if (HasError)
                return;
            if (CurrentInfo != null)
            {
                CurrentInfo.SupplierEmail = Email;
            }
            // The success flag is set before the task starts and before TryClose, once validation
            // passes.
            _savedSuccess = true;
            SoaInvokeHelper.TaskStart(
                Core.Common.SOACaller.SOASysHelper.Module_SendToSupplierConfirm);
            TryClose();
        }
    }
}
