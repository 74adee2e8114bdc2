/*
 * Dialog for importing purchase orders from an .xls file for one chosen supplier. The user sets a
 * file through Browser and picks a supplier in a child window opened by OpenSupplierChildView. The
 * pick is copied into a fresh SupplierInfo with one contacter from GetContacter, and then the
 * contacter settings view opens in the same child window. isContacteModel and the child window's
 * visibility handler, wired in ChildViewLoaded, send the user back to supplier selection if that
 * view is closed unsaved. Import and OpenPreview both pass CheckMustInfo, hide this dialog, and
 * run the work through the shell's Loading call.
 */
namespace Quabevo.View.PurchaseOrder.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.IO;

    using Caliburn.Micro;

    using Microsoft.Win32;

    using Quabevo.Core.WPF.Infrastructure;
    using Quabevo.Core.WPF.Infrastructure.Controls;
    using Quabevo.Special.Theme.Views;

    using Quabevo.Core.ViewModelComponent;
    using Quabevo.Core.WPF.Common;
    using Quabevo.Core.WPF.Common.Threads;
    using Quabevo.Core.WPF.Common.Extensions;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Core.Infrastructure;

    using Quabevo.Data.Entity;
    using Quabevo.Data.Service;
    using Quabevo.View.Base;
    using Quabevo.View.Interface;
    using Quabevo.View.Interface.PurchaseOrderBill;

    using Quabevo.Shell.Interface.ViewModels;
    using Quabevo.Core.Container;
    using Quabevo.View.Interface.Home;
    using Quabevo.View.Interface.Infrastructure;
    using Quabevo.View.Interface.Supplier;
    using Quabevo.Core.ViewModelComponent.Interfaces;

    /// <summary>
    /// 导入关闭页视图模型
    /// </summary>
    public class ImportPurchaseOrderListExcelFilterDialogViewModel : ListManagerViewModel<SupplierInfo>, IImportPurchaseOrderListExcelFilterDialogViewModel
    {
        #region 缓存

        /// <summary>
        /// Backing field for ImportFilePath; assign through the property so the two Can flags are
        /// re-evaluated.
        /// </summary>
        private String _importFilePath;
        /// <summary>
        /// Some code writes this field directly (the selection callback and the contacter
        /// callback), which skips the setter's notifications and subscription; the selection
        /// callback raises the SelectedSupplierInfo notification by hand afterwards.
        /// </summary>
        private SupplierInfo _selectedSupplierInfo;

        #endregion

        #region 属性字段

        /// <summary>
        /// True while the contacter settings view is showing in the child window. The visibility
        /// handler in ChildViewLoaded reads it to decide whether a closed child window means going
        /// back to supplier selection.
        /// </summary>
        private bool isContacteModel;

        /// <summary>
        /// Under the Caliburn.Micro naming convention this guards Import: it needs a non-empty path
        /// and a supplier with a non-empty SupplierName. Whether the file exists is checked only
        /// later, in CheckMustInfo.
        /// </summary>
        public bool CanImport
        {
            get
            {
                return (!string.IsNullOrEmpty(ImportFilePath)) && SelectedSupplierInfo != null && !string.IsNullOrEmpty(SelectedSupplierInfo.SupplierName);
            }
        }

        /// <summary>
        /// Guards OpenPreview with exactly the same rule as Import, so both buttons are enabled and
        /// disabled together.
        /// </summary>
        public bool CanOpenPreview
        {
            get
            {
                return CanImport;
            }
        }

        public String ImportFilePath
        {
            get { return _importFilePath; }
            // Both Can flags depend on the path, so the setter raises change notifications for
            // them as well as for the path itself.
            set
            {
                _importFilePath = value;
                NotifyOfPropertyChange(() => ImportFilePath);
                NotifyOfPropertyChange(() => CanImport);
                NotifyOfPropertyChange(() => CanOpenPreview);
            }
        }

        public SupplierInfo SelectedSupplierInfo
        {
            get
            {
                return _selectedSupplierInfo;
            }
            set
            {
                // Assigning null clears the supplier, and both Can flags then turn false.
                _selectedSupplierInfo = value;

                this.NotifyOfPropertyChange(() => SelectedSupplierInfo);
                this.NotifyOfPropertyChange(() => CanImport);
                this.NotifyOfPropertyChange(() => CanOpenPreview);

                //增加订阅
                if (_selectedSupplierInfo != null)
                {
                    // Every non-null assignment adds a subscription on the assigned object. Later
                    // SupplierName edits therefore re-evaluate the button guards even when nothing
                    // is assigned to this property.
                    SelectedSupplierInfo.SubscribeNotify((_, e) => {
                        if (e.PropertyName == "SupplierName")
                        {
                            this.NotifyOfPropertyChange(() => CanImport);
                            this.NotifyOfPropertyChange(() => CanOpenPreview);
                        }
                    }, this);
                }
            }
        }

        /// <summary>
        /// Resolved from ClassFactory on every read; Import uses its MessagePopUpPanel to report
        /// how many orders were imported.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerPurchaseOrderBillManagerViewModel>(); }
        }

        #endregion

        protected override void OnInitialize()
        {
            ( this as IScreen).DisplayName = "导入采购订单信息";
            // Stored on the base class as the file name for the downloadable import template.
            base.DownloadTemplateFileNameEn = "采购订单导入模板.xls";
        }

        /// <summary>
        /// 打开供应商选择子级窗体
        /// </summary>
        public void OpenSupplierChildView()
        {
            var supplierInfoSelectionListManagerViewModel = ClassFactory.GetInstance<ISupplierInfoSelectionListManagerViewModel>();
            supplierInfoSelectionListManagerViewModel.IsPopupView = true;
            supplierInfoSelectionListManagerViewModel.InitInfoCollectionView(() =>
            {
                // Loader for the selection list. It takes every supplier, drops the one already
                // selected (matched by SupplierNo), and calls InitGroupInfo on each remaining
                // entry before wrapping them in an observable collection.
                List<SupplierInfo> allSupplierInfos = ListDataFactory.GetInstance().OtherModelLoadSupplierInfos().ToList();
                if (SelectedSupplierInfo!=null)
                {
                    allSupplierInfos = allSupplierInfos.Where(x => x.SupplierNo != SelectedSupplierInfo.SupplierNo).ToList();
                }
                foreach (SupplierInfo item in allSupplierInfos)
                {
                    item.InitGroupInfo();
                }

                return allSupplierInfos.ToObservableCollection();
            },
                null,
                x =>
                {
                    // Selection callback. It closes the child window first; isContacteModel is
                    // still false at this point, so the visibility handler does not reopen
                    // selection. A null result, or one that is not a SupplierInfo, ends here.
                    CloseChildView();
                    if (x == null)
                    {
                        return;
                    }
                    var supplierInfo = x as SupplierInfo;
                    if (supplierInfo == null)
                    {
                        return;
                    }
                    // Builds a new SupplierInfo instead of keeping the list item. The setter runs
                    // once on the empty object, and number, name and one contacter are then
                    // written straight to the field, so the notification below refreshes bindings
                    // that read those values.
                    SelectedSupplierInfo = SupplierInfo.New();
                    _selectedSupplierInfo.SupplierNo = supplierInfo.SupplierNo;
                    _selectedSupplierInfo.SupplierName = supplierInfo.SupplierName;
                    _selectedSupplierInfo.ContacterInfos.Add(GetContacter(supplierInfo));
                    NotifyOfPropertyChange(() => SelectedSupplierInfo);
                    // Moves straight on to the contacter editor, which sets isContacteModel and
                    // reuses the same child window.
                    OpenContacterSettingView();
                },
                new Tuple<string, ListSortDirection>("SupplierNo", ListSortDirection.Descending));


            ActivateItem(supplierInfoSelectionListManagerViewModel);
            // Requires ChildViewLoaded to have run already; otherwise _childView is still null
            // here.
            _childView.WindowState = ChildViewState.ShowFull;
        }

        /// <summary>
        /// Reloads the supplier's contacters from the service and replaces
        /// supplierInfo.ContacterInfos as a side effect. It picks the first IsMain contacter, else
        /// the first one with a name, else an empty new one, and returns a copy of its name and
        /// phone fields. Example: for [unnamed, named X, main Y] it returns Y; for [unnamed, named
        /// X] it returns X.
        /// </summary>
        public ContacterInfo GetContacter(SupplierInfo supplierInfo)
        {
            //查询联系人
            var repository = ClassFactory.GetInstance<ISupplierInfoService>();
            supplierInfo.ContacterInfos = repository.getMainContacterInfos(supplierInfo.Id, false).ToList();

            ContacterInfo contacterInfo = supplierInfo.ContacterInfos.FirstOrDefault(c => c.IsMain) ?? (supplierInfo.ContacterInfos.FirstOrDefault(c => !String.IsNullOrEmpty(c.ContacterName))) ?? ContacterInfo.New();
            return new ContacterInfo
            {
                ContacterName = contacterInfo.ContacterName,
                Mobie = contacterInfo.Mobie,
                TelNo = contacterInfo.TelNo,
                TelCountryNo = contacterInfo.TelCountryNo,
            };
        }

        /// <summary>
        /// Looks only at the first contacter. &amp;&amp; binds tighter than ||, so the check fails
        /// when the name is empty, or when TelCountryNo or TelNo is empty and Mobie is empty too.
        /// Example: name set, TelNo set, TelCountryNo empty, Mobie empty gives false; adding a
        /// Mobie gives true.
        /// </summary>
        public bool CheckContacterInfo(SupplierInfo supplierInfo)
        {
            if (supplierInfo == null || supplierInfo.ContacterInfos == null)
            {
                return false;
            }

            ContacterInfo contacterInfo = supplierInfo.ContacterInfos.FirstOrDefault();
            if (contacterInfo == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(contacterInfo.ContacterName) ||
                (string.IsNullOrEmpty(contacterInfo.TelCountryNo) || string.IsNullOrEmpty(contacterInfo.TelNo)) &&
                string.IsNullOrEmpty(contacterInfo.Mobie))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 打开联系人编辑窗口
        /// </summary>
        public void OpenContacterSettingView()
        {
            // Set before the view opens, so the visibility handler can tell that this child window
            // holds the contacter editor.
            isContacteModel = true;
            var viewModel = ClassFactory.GetInstance<IContacterSettingViewModel>();
            (viewModel as IHaveDisplayName).DisplayName = "供应商订单联系人信息";
            viewModel.Init(_selectedSupplierInfo, info =>
            {
                // Cleared before CloseChildView runs. Otherwise the visibility handler would see a
                // closed window in contacter mode, clear the saved supplier and reopen selection.
                isContacteModel = false;
                if (info != null)
                {
                    // Writes the field directly, so no notifications fire and no new subscription
                    // is added for the returned object.
                    _selectedSupplierInfo = info as SupplierInfo;
                    MessagePopUpPanel.Show("已成功保存供应商订单联系人。");

                    CloseChildView();
                }
                else
                    SelectedSupplierInfo = null;
            });
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.ShowFull;
        }

        /// <summary>
        /// Used by the contacter callback to show the save confirmation.
        /// </summary>
        public override PopUpPanelControl MessagePopUpPanel
        {
            get;
            protected set;
        }

        /// <summary>
        /// 检测公司信息
        /// </summary>
        /// <returns></returns>
        public bool CheckOurInfo()
        {
            // Fails when there is no company record, when OurName, OurContacterName or OurEmail is
            // empty, or when both OurTelNo and OurMobie are empty.
            var ourInfoService = ClassFactory.GetInstance<IOurInfoService>();
            OurInfo ourInfo = ourInfoService.GetOurInfo();
            if (ourInfo == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(ourInfo.OurName) || string.IsNullOrEmpty(ourInfo.OurContacterName) || (string.IsNullOrEmpty(ourInfo.OurTelNo) || string.IsNullOrEmpty(ourInfo.OurTelNo)) && string.IsNullOrEmpty(ourInfo.OurMobie) || string.IsNullOrEmpty(ourInfo.OurEmail))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 打开公司信息管理
        /// </summary>
        public void OpenOurInfoManager()
        {
            var messageResult = MessageDialogView.ShowWarning(SelfView,
                                                                 "抱歉，订单导入时需要您的公司信息，请您先录入。",
                                                                 "立即添加", "");
            // Only Yes opens the company info dialog. Either way CheckMustInfo has already
            // returned false, so the import has to be started again.
            if (messageResult == MessageDialogResult.Yes)
            {
                ViewManager.ShowDialog<IOurInfoDetailViewModel>();
            }
        }

        [ModifyData]
        public void OpenPreview()
        {
            // Stops early, before any parsing, if the file or the company info check fails.
            if (!CheckMustInfo())
            {
                return;
            }

            // A false result from this rule step also ends the preview.
            if (!ViewHelper.MakeCoding_Rule(ClassFactory.GetInstance<IProdInfoService>(), ClassFactory.GetInstance<ICommonParamService>()))
            {
                return;
            }

            // Declared outside the lambdas because the Loading work delegate fills it and the
            // preview delegate that follows reads it.
            List<PurchaseOrderBillInfo> infos = new List<PurchaseOrderBillInfo>();

            ClassFactory.GetInstance<IShellViewModel>().Loading("系统正在努力导入数据中…", () =>
            {
                var viewModel = ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>();
                return viewModel.ImportExcelFile(ImportFilePath, SelectedSupplierInfo, infos);
            }, () =>
            {
                var viewModel = ClassFactory.GetInstance<IPreviewPurchaseOrderBillListViewModel>();
                (viewModel as IHaveDisplayName).DisplayName = "订单导入效果预览";
                // The preview reports a boxed bool. A confirm closes this dialog; anything else
                // brings it back so the user can adjust and retry.
                viewModel.InitCollectionData(infos, isConfirm =>
                {
                    if ((bool)isConfirm)
                    {
                        (this as IScreen).TryClose();
                    }
                    else
                    {
                        SelfView.Show();
                    }
                });
                ViewManager.ShowDialog(viewModel);
            }, () =>
            {
                // This third delegate also re-shows the dialog, so every path above ends with the
                // dialog either shown again or closed.
                SelfView.Show();
            });

            // Hidden after Loading has been started; the callbacks above are responsible for
            // showing it again or closing it.
            this.SelfView.Hide();
        }

        public void Browser()
        {
            // Only .xls files can be chosen, one at a time.
            OpenFileDialog fileDialog = new OpenFileDialog()
            {
                Filter = "Excel 2003(*.xls)|*.xls",
                Multiselect = false
            };
            var result = fileDialog.ShowDialog();
            // Only an explicit false (cancel) leaves the current path unchanged; any other result
            // assigns FileName.
            if (result.HasValue && !result.Value)
            {
                return;
            }
            ImportFilePath = fileDialog.FileName;
        }

        public void CheckBtnEnable()
        {

        }

        /// <summary>
        /// 检测必填信息
        /// </summary>
        /// <returns></returns>
        public bool CheckMustInfo()
        {
            // Checks run in order, so a missing file is reported before company info is checked.
            if (!File.Exists(ImportFilePath))
            {
                MessageDialogView.ShowWarning(SelfView, "抱歉，未找到有效文件，请重新选择导入文件。", MessageDialogButton.OK);
                return false;
            }

            if (!CheckOurInfo())
            {
                OpenOurInfoManager();
                return false;
            }
            return true;
        }


        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;

                NotifyOfPropertyChange(() => IsLoading);
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Every activation resets supplier and path, so the dialog always opens with both Can
            // flags false.
            this.SelectedSupplierInfo = null;
            this.ImportFilePath = null;
        }

        [ModifyData]
        public void Import()
        {
            if (!CheckMustInfo())
            {
                return;
            }
            // Written inside the work delegate and read by the success delegate to report the
            // number of imported orders.
            int importCount = 0;
            ClassFactory.GetInstance<IShellViewModel>().Loading("系统正在努力导入数据中…", () =>
            {
                bool isSuccess = false;

                IPurchaseOrderBillListManagerViewModel viewModel = ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>();

                // Parses into a fresh local list, and the list is saved only when ImportExcelFile
                // reports success; the returned bool is passed back to Loading.
                var infos = new List<PurchaseOrderBillInfo>();
                isSuccess = viewModel.ImportExcelFile(ImportFilePath, SelectedSupplierInfo, infos);
                if (isSuccess)
                {
                    viewModel.SaveImportData(infos);
                    importCount = infos.Count;
                }
                return isSuccess;
            }, () =>
            {
                // Closes this dialog, shows the count on the container's popup, tells the home
                // view that the order count changed, and then shows the order list screen on the
                // UI thread.
                this.TryClose();

                ContainerViewModel.MessagePopUpPanel.Show(string.Format("您已成功导入{0}条订单信息。", importCount));

                var viewModel = ClassFactory.GetInstance<IHomeViewModel>();
                viewModel.NofityPurchaseOrderBillCountChanged();

                UIThread.Invoke(ViewManager.ShowScreen<IPurchaseOrderBillListManagerViewModel>);
            },
            () =>
            {
                // Re-shows the dialog, which was hidden below, so the user can retry.
                this.SelfView.Show();
            });

            this.SelfView.Hide();
        }

        #region 供应商子窗体

        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            // Has to run before any method that opens or closes the child window, because those
            // dereference this field.
            this._childView = childWindow;

            //监听子窗口显示状态
            this._childView.IsVisibleChanged += (_, __) =>
            {
                // Fires on any visibility change. Only a closed window in contacter mode clears
                // the supplier and reopens selection; OpenSupplierChildView runs before the flag
                // is reset.
                if (isContacteModel && _childView.WindowState == ChildViewState.Closed)
                {
                    this.SelectedSupplierInfo = null;
                    //跳转到上一级窗体
                    OpenSupplierChildView();
                    isContacteModel = false;
                }
            };
        }

        public virtual void CloseChildView()
        {
            // Closing while isContacteModel is true makes the visibility handler return the user
            // to supplier selection.
            this._childView.WindowState = ChildViewState.Closed;
        }

        private ChildWindow _childView;

        #endregion

        public override void Read()
        {
            throw new NotImplementedException();
        }

        public override void Modify()
        {
            throw new NotImplementedException();
        }

        public override void New()
        {
            throw new NotImplementedException();
        }
    }
}
