/*
 * Backs a dialog that imports purchase orders from an Excel 2003 file for one chosen supplier.
 * Browser picks the file, and a shared child window is used for both choosing the supplier and
 * setting its contact. Import and OpenPreview run CheckMustInfo first, hide the dialog, and parse
 * the file through the shell's Loading helper. Import then saves the parsed bills and reports how
 * many there were, while OpenPreview hands them to a preview screen. ChildViewLoaded must run
 * before any method that opens or closes the child window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Repository.Interface;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Module.Interface.Contract.Repositories;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Common.Threads;
using System.IO;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Module.PurchaseOrder.ViewModels
{
    public class ImportPurchaseOrderListExcelFilterDialogViewModel : ListManagerViewModel<SupplierInfo>, IImportPurchaseOrderListExcelFilterDialogViewModel
    {
        #region 字段
        private string _importFilePath;
        private SupplierInfo _selectedSupplierInfo;
        /// <summary>
        /// True while the contact-setting view is open in the child window. The visibility handler
        /// uses it to tell that view apart from supplier selection.
        /// </summary>
        private bool isContacteModel = false;
        private bool _isLoading = false;
        /// <summary>
        /// Set only by ChildViewLoaded. OpenSupplierChildView, OpenContacterSettingView and
        /// CloseChildView all use it without a null check.
        /// </summary>
        private ChildWindow _childView;
        #endregion

        #region 属性
        /// <summary>
        /// Checks only that a path is entered and that the supplier has a name. Whether the file
        /// exists is checked later, by CheckMustInfo.
        /// </summary>
        public bool CanImport
        {
            get { return !string.IsNullOrEmpty(ImportFilePath) && this.SelectedSupplierInfo != null && !string.IsNullOrEmpty(SelectedSupplierInfo.SupplierName); }
        }
        public bool CanOpenPreview { get { return CanImport; } }

        public string ImportFilePath
        {
            get { return _importFilePath; }
            set
            {
                if (_importFilePath != value)
                {
                    var oldValue = _importFilePath;
                    _importFilePath = value;
                    OnPropertyChanged(m => m.ImportFilePath, oldValue, _importFilePath);
                }
            }
        }


        public SupplierInfo SelectedSupplierInfo
        {
            get { return _selectedSupplierInfo; }
            set
            {
                if (_selectedSupplierInfo != value)
                {
                    var oldValue = _selectedSupplierInfo;
                    _selectedSupplierInfo = value;
                    OnPropertyChanged(m => m.SelectedSupplierInfo, oldValue, _selectedSupplierInfo);
                }
            }
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return IocApp.Get<IContainerPurchaseOrderBillManagerViewModel>(); }
        }
        #endregion

        #region 方法
        protected override void OnInitialize()
        {
            DisplayName = "导入订购单信息";
            DownloadTemplateFileNameEn = "订购单导入模板.xls";
        }

        public void OpenSupplierChildView()
        {
            // Suppliers are listed by SupplierNo, newest number first. Picking one replaces
            // SelectedSupplierInfo only when the item really is a SupplierInfo.
            var viewModel = IocApp.Get<ISupplierInfoSelectionListManagerViewModel>();

            // The supplier list leaves out the one already selected; when none is selected,
            // every supplier is listed.
            viewModel.InitInfoCollectionView(() => RefreshContractStatus(viewModel.Repository.Query<SupplierInfo>().List<SupplierInfo>()
                .Where(x => SelectedSupplierInfo == null || x.SupplierNo != SelectedSupplierInfo.SupplierNo).ToList()), null, info =>
                {
                    if (info != null)
                    {
                        var supplierInfo = info as SupplierInfo;
                        if (supplierInfo != null)
                            this.SelectedSupplierInfo = supplierInfo;
                    }
                }, new Tuple<string, System.ComponentModel.ListSortDirection>("SupplierNo", System.ComponentModel.ListSortDirection.Descending));
            this.ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Open;
          
        }

        //更新合同实体属性
        private IList<SupplierInfo> RefreshContractStatus(IList<SupplierInfo> list)
        {
            // Loads every contract once and then changes the given suppliers in place, returning
            // the same list. If supplier A has a valid contract and B only an invalid one, A gets
            // IsContracted true and B gets false.
            var ns = IocApp.Get<IContractRepository>().Query<ContractInfo>().List();

            foreach (var supplierInfo in list)
            {
                supplierInfo.IsContracted = ns.Any(info => info.SupplierInfo.SupplierNo == supplierInfo.SupplierNo&&info.IsValid);
            }
            return list;
        }

        /// <summary>
        /// 获取供应商联系人基本信息
        /// </summary>
        /// <param name="supplierInfo"></param>
        /// <returns></returns>
        public ContacterInfo GetContacter(SupplierInfo supplierInfo)
        {
            // Prefers the main contact, then the first one with a name, then a blank one. The
            // result is a new object holding only four fields, so editing it leaves the supplier's
            // own contact unchanged.
            var info = supplierInfo.ContacterInfos.FirstOrDefault(c => c.IsMain) ??
                       supplierInfo.ContacterInfos.FirstOrDefault(c => !string.IsNullOrEmpty(c.ContacterName)) ?? ContacterInfo.New();

            return new ContacterInfo
                       {
                           ContacterName = info.ContacterName,
                           Mobie = info.Mobie,
                           TelNo = info.TelNo,
                           TelCountryNo = info.TelCountryNo
                       };
        }


        /// <summary>
        /// 检查联系人信息
        /// </summary>
        /// <param name="supplierInfo"></param>
        /// <returns></returns>
        public bool CheckContacterInfo(SupplierInfo supplierInfo)
        {
            if (supplierInfo == null || supplierInfo.ContacterInfos == null)
            {
                return false;
            }

            // Only the first contact is checked, not the main one. It passes when it has a name
            // and either a mobile number or both a country code and a phone number. A name and
            // TelNo with an empty TelCountryNo and no mobile fails.
            var info = supplierInfo.ContacterInfos.FirstOrDefault();
            if (info == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(info.ContacterName) || ((string.IsNullOrEmpty(info.TelCountryNo) ||
                                                              string.IsNullOrEmpty(info.TelNo)) &&
                                                             string.IsNullOrEmpty(info.Mobie)))
            {
                return false;
            }

            return true;
        }

        public void OpenContacterSettingView()
        {
            // Set before the view opens and cleared in its callback. The visibility handler reads
            // the flag in between.
            isContacteModel = true;
            var viewModel = IocApp.Get<IContacterSettingViewModel>();
            viewModel.DisplayName = "供应商订单联系人信息";
            viewModel.Init(_selectedSupplierInfo, info =>
            {
                isContacteModel = false;
                if (info != null)
                {
                    // Writes the field directly, so no change notification is raised for
                    // SelectedSupplierInfo. The child window closes only when the saved contact
                    // passes CheckContacterInfo.
                    _selectedSupplierInfo = info as SupplierInfo;
                    MessagePopUpPanel.Show("已成功保存供应商订单联系人。");
                    if (CheckContacterInfo(_selectedSupplierInfo))
                    {
                        CloseChildView();
                    }
                }
                else
                {
                    // Cancelling the contact setting drops the chosen supplier.
                    SelectedSupplierInfo = null;
                }
            }
                );
            this.ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Open;
        }

        public override PopUpPanelControl MessagePopUpPanel { get; protected set; }

        /// <summary>
        /// Reads the first company record only. It needs a name, a contact name, an email, and
        /// either a phone number or a mobile.
        /// </summary>
        public bool CheckOurInfo()
        {
            //获取本公司基本信息 
            var ourInfo = IocApp.Get<IOurInfoRepository>().Query<OurInfo>().List().FirstOrDefault();
            if (ourInfo == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(ourInfo.OurName) || string.IsNullOrEmpty(ourInfo.OurContacterName) ||
                ((string.IsNullOrEmpty(ourInfo.OurTelNo) || string.IsNullOrEmpty(ourInfo.OurTelNo)) && string.IsNullOrEmpty(ourInfo.OurMobie)) || string.IsNullOrEmpty(ourInfo.OurEmail))
            {
                return false;
            }

            return true;
        }

        public void OpenOurInfoManager()
        {
            // The company-info dialog opens only when the user confirms the warning.
            if (Special.Theme.Views.MessageDialogView.ShowWarning(SelfView, "抱歉，订单导入时需要您的公司信息，请您先录入。", "立即添加", "") == Special.Theme.Views.MessageDialogResult.OK)
            {
                ViewManager.ShowDialog<IOurInfoDetailViewModel>();
            }
        }

        public void OpenPreview()
        {
            if (!CheckMustInfo())
                return;
            // Filled by ImportExcelFile inside the first lambda and read by the preview in the
            // second, so both lambdas share this one list.
            var listData = new List<PurchaseOrderBillInfo>();
            IocApp.Get<IShellViewModel>().Loading("系统正在努力导入数据中…", () =>
                {
                    var viewModel = IocApp.Get<IPurchaseOrderBillListManagerViewModel>();
                    return viewModel.ImportExcelFile(ImportFilePath, SelectedSupplierInfo, listData);
                }, () =>
                {
                    var viewModel = IocApp.Get<IPreviewPurchaseOrderBillListViewModel>();
                    viewModel.DisplayName = "订单导入效果预览";
                    viewModel.InitCollectionData(listData, isConfirm =>
                        {
                            // A confirmed preview closes this dialog; any other answer shows it
                            // again. The cast throws if the preview reports null.
                            if ((bool)isConfirm)
                                TryClose();
                            else
                                SelfView.Show();
                        }
                        );
                    ViewManager.ShowDialog(viewModel);
                }, () => SelfView.Show());
            // Hides the dialog after Loading has been started. The last lambda passed to Loading
            // shows it again.
            SelfView.Hide();

        }


        public void Browser()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "Excel 2003(*.xls)|*.xls";
            dialog.Multiselect = false;
            bool? dialogResult = dialog.ShowDialog();
            // Only an explicit cancel keeps the old path. A null result still falls through and
            // copies FileName.
            if (dialogResult != null && !dialogResult.Value)
            {
                return;
            }
            ImportFilePath = dialog.FileName;

        }
        public void CheckBtnEnable()
        {
        }
        /// <summary>
        /// Tests the file first, then the company info. When company info is missing it opens that
        /// editor but still returns false, so the user has to start the import again.
        /// </summary>
        public bool CheckMustInfo()
        {
            if (!File.Exists(ImportFilePath))
            {
                Special.Theme.Views.MessageDialogView.ShowWarning(SelfView, "抱歉，未找到有效文件，请重新选择导入文件。", Special.Theme.Views.MessageDialogButton.OK);
                return false;
            }
            if (!CheckOurInfo())
            {
                OpenOurInfoManager();
                return false;
            }
            return true;
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
        }

        /// <summary>
        /// Each activation clears the supplier and the path, so a reopened dialog starts empty.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            SelectedSupplierInfo = null;
            ImportFilePath = null;
        }

        public void Import()
        {
            if (!CheckMustInfo())
                return;

            // Written inside the Loading lambda and read by the next one for the success message.
            int importCount = 0;
            IocApp.Get<IShellViewModel>().Loading("系统正在努力导入数据中…", () =>
            {
                bool parsed = false;
                var viewModel = IocApp.Get<IPurchaseOrderBillListManagerViewModel>();
                var list = new List<PurchaseOrderBillInfo>();
                parsed = viewModel.ImportExcelFile(ImportFilePath, SelectedSupplierInfo, list);

                if (parsed)
                {
                    // Bills are saved only when the parse reports success. The parse result is
                    // then returned to Loading.
                    viewModel.SaveImportData(list);

                    importCount = list.Count;
                }
                return parsed;
            }, () =>
            {
                TryClose();

                ((IScreenViewModel)ContainerViewModel).MessagePopUpPanel.Show(string.Format("您已成功导入{0}条订单信息。", importCount));

                // Showing the bill list is sent through UIThread.Invoke.
                UIThread.Invoke(ViewManager.ShowScreen<IPurchaseOrderBillListManagerViewModel>);
            }, () => SelfView.Show());
            SelfView.Hide();
        }

        #region View
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;

            // Every call adds another handler. When the contact window closes and the first
            // contact is still incomplete, the supplier is cleared and supplier selection opens
            // again.
            _childView.IsVisibleChanged += (c, e) =>
            {
                //供应商选择为新建联系人时选择的供应商，交易信息为空时以用户输入为准
                if (isContacteModel && _childView.WindowState == ChildViewState.Close && !CheckContacterInfo(_selectedSupplierInfo))
                {
                    SelectedSupplierInfo = null;
                    this.OpenSupplierChildView();
                    isContacteModel = false;
                }
            };
        }
        public virtual void CloseChildView()
        {
            _childView.WindowState = ChildViewState.Close;
        }
        #endregion
        #endregion

        #region 未实现
        /// <summary>
        /// Read, Modify and New are not available on this dialog and each throws
        /// NotSupportedException.
        /// </summary>
        public override void Read()
        {
            throw new NotSupportedException();
        }

        public override void Modify()
        {
            throw new NotSupportedException();
        }

        public override void New()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
