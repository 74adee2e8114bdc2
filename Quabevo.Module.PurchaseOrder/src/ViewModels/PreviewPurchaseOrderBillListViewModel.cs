/*
 * Previews imported purchase order bills and saves them on confirmation. A caller passes the bills
 * and a result callback to InitCollectionData before activation, and activation binds the list
 * view to those bills. SaveImportData passes the list to the list manager resolved from the
 * container, under the shell's loading indicator. It then reports the count, shows the manager
 * container if it is inactive, closes the window and calls back with true. Cancel closes and calls
 * back with false.
 */
namespace Quabevo.Module.PurchaseOrder.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Quabevo.Core.Common;
    using Quabevo.Core.WPF.Common.Threads;
    using Quabevo.Core.WPF.Infrastructure;
    using Quabevo.Domain.Modules;
    using Quabevo.Domain.Modules.Bills;
    using Quabevo.Module.Interface.PurchaseOrder.Repositories;
    using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
    using Quabevo.Core.Container;
    using Quabevo.Module.Interface.Infrastructure;
    using Quabevo.Shell.Interface.ViewModels;
    using Caliburn.Micro;

    internal class PreviewPurchaseOrderBillListViewModel : PurchaseOrderBillListManagerViewModel, IPreviewPurchaseOrderBillListViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewPurchaseOrderBillListViewModel" /> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        public PreviewPurchaseOrderBillListViewModel(IPurchaseOrderBillRepository repository)
            : base(repository)
        {
        }

        public void InitCollectionData(IList<PurchaseOrderBillInfo> infos, Action<object> selectedAction)
        {
            this._infos = infos;
            // A null action keeps any callback set earlier, so a second call can swap the bills
            // without losing it.
            if (selectedAction != null)
            {
                _selectedAction = selectedAction;
            }
        }

        /// <summary>
        /// Left empty and without a base call, so the base class's own initialization does not run
        /// for this preview.
        /// </summary>
        protected override void OnInitialize()
        { }

        protected override void OnActivate()
        {
            // The delegate returns the bills stored by InitCollectionData, so that call must come
            // first.
            InitInfoCollectionView(() =>
                {
                    return _infos;
                }
            );
            base.OnActivate();
        }

        public void SaveImportData()
        {
            IocApp.Get<IShellViewModel>().Loading("系统正在努力导入数据中…", () =>
                {
                    try
                    {
                        var manager = IocApp.Get<IPurchaseOrderBillListManagerViewModel>();
                        manager.SaveImportData(_infos);
                        return true;
                    }
                    catch (Exception)
                    {
                        // Any save exception is swallowed and reported to the loading call as
                        // false instead of propagating.
                        return false;
                    }

                }, () =>
                {
                    //弹出提示
                    ContainerViewModel.MessagePopUpPanel.Show(string.Format("您已成功导入{0}条订单信息。", _infos.Count));

                    // Shows the manager container only when it is not already active.
                    if (!ContainerViewModel.IsActive)
                    {
                        UIThread.Invoke(() =>
                            {
                                ViewManager.ShowContainer<IContainerPurchaseOrderBillManagerViewModel>();
                            }
                        );
                    }

                    // The window closes and the callback gets true only once the save has succeeded.
                    UIThread.Invoke(() =>
                        {
                            this.TryClose();
                            if (_selectedAction != null)
                            {
                                _selectedAction.Invoke(true);
                            }
                        }
                    );
                }
            );
        }

        public void Cancel()
        {
            // Closing happens before the callback, which receives false to mark a cancelled
            // import.
            this.TryClose();
            if (_selectedAction != null)
            {
                _selectedAction.Invoke(false);
            }
        }

    }
}
