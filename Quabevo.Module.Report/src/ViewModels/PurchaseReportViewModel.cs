/*
 * Drives a report screen whose ReportViewer, hosted in a WindowsFormsHost, renders the local
 * report at ReportPath from DataSource and Filter. Derived classes supply ReportPath and fill
 * DataSource and Filter, and the viewer re-renders whenever a DataSource change notification is
 * raised. The user narrows the report by picking product categories and products in child windows
 * that open in one shared ChildWindow, which ChildViewLoaded must register before either picker
 * opens. Choosing new categories discards the chosen products. The product picker lists only
 * products that match the first chosen category and are not yet chosen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Microsoft.Reporting.WinForms;
using Quabevo.Core.Container;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.Contract.Repositories;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.Report.Repositories;

namespace Quabevo.Module.Report.ViewModels
{
    abstract class PurchaseReportViewModel : Core.ViewModelComponent.ViewModels.ScreenViewModel
    {
        public abstract string ReportPath { get; }
        protected IReportRepository _repository;

        public object DataSource { get; set; }

        public object Filter { get; set; }

        public virtual void Report()
        {
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            SelectedProds = new ObservableCollection<ProdInfo>();
            SelectedProdCategories = new ObservableCollection<ProdCategoryInfo>();

            // The default range runs from the first of the current month to today: on the 17th,
            // StartDate is the 1st at midnight and EndDate is the 17th at midnight. Both are
            // auto-properties, so their notifications are raised by hand.
            var now = DateTime.Now;
            StartDate = new DateTime(now.Year, now.Month, 1);
            EndDate = now.Date;
            NotifyOfPropertyChange(() => StartDate);
            NotifyOfPropertyChange(() => EndDate);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            ReportViewLoaded();
        }

        protected virtual void ReportViewLoaded()
        {
            // Assumes the view contains a WindowsFormsHost whose child is a ReportViewer, because
            // the lines below use both without a null check.
            var container = SelfView.FindVisualChild<System.Windows.Forms.Integration.WindowsFormsHost>();
            var rpViewer = container.Child as ReportViewer;
            rpViewer.Messages = ReportViewMessage.Instance;
            rpViewer.SetDisplayMode(DisplayMode.PrintLayout);
            rpViewer.ZoomMode = ZoomMode.PageWidth;
            rpViewer.ZoomPercent = 50;

            // Rebuilds the report from scratch each time, clearing the data sources first so
            // repeated runs don't pile up extra DataSet1 and Filter entries before the refresh.
            Action report = () =>
            {
                rpViewer.LocalReport.ReportPath = ReportPath;
                rpViewer.LocalReport.DisplayName = this.DisplayName;
                rpViewer.LocalReport.DataSources.Clear();
                rpViewer.LocalReport.DataSources.Add(new ReportDataSource("DataSet1", DataSource));
                rpViewer.LocalReport.DataSources.Add(new ReportDataSource("Filter", Filter)); //相同幾個報表需要過濾條件只能塞在同一個源
                rpViewer.RefreshReport();
            };

            // DataSource is an auto-property, so setting it alone raises nothing, and the report
            // re-renders only when code calls NotifyOfPropertyChange for DataSource.
            this.PropertyChanged += (src, args) =>
            {
                if (args.PropertyName == "DataSource")
                {
                    report();
                }
            };

            // Renders once straight away with whatever DataSource and Filter hold at load time.
            report();
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                return IocApp.Get<Module.Interface.Report.ViewModels.IContainerReportManagerViewModel>(); ;
            }
        }

        //产品开始
        private ObservableCollection<ProdInfo> _selectedProds;
        public ObservableCollection<ProdInfo> SelectedProds
        {
            get
            {
                return _selectedProds;
            }
            set
            {
                _selectedProds = value;
                NotifyOfPropertyChange(() => SelectedProds);
            }
        }
        //产品类别列表
        private ObservableCollection<ProdCategoryInfo> _selectedProdCategories;
        public ObservableCollection<ProdCategoryInfo> SelectedProdCategories
        {
            get
            {
                return _selectedProdCategories;
            }
            set
            {
                _selectedProdCategories = value;
                NotifyOfPropertyChange(() => SelectedProdCategories);
            }
        }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        private IProductRepository _productRepository;
        public void OpenMultiSelectionProductChildView()
        {
            var vm = IocApp.Get<IProductMultiSelectionListManagerViewModel>();
            //禁止下级窗体点击新增按钮
            vm.IsDisplayNewButton = false;
            // The picker calls this through the lambda below each time it loads its list, so the
            // query runs anew on every load. The repository is created once, and its session is
            // cleared before every query.
            IList<ProdInfo> dataSource()
            {
                _productRepository = _productRepository ?? IocApp.Get<IProductRepository>(IocAppMode.ForceNew);
                _productRepository.ClearSession();
                IList<ProdInfo> products;
                // Only the first selected category filters the list. With none selected, every
                // product whose Status casts to -1 is offered.
                if (_selectedProdCategories != null && _selectedProdCategories.Any())
                {
                    var prodCategoryInfo = _selectedProdCategories[0];
                    // Level sets how much of the code must match: a Level 2 category with CatCode
                    // 010203 matches products whose CatCode starts with 0102. Level 1 uses the
                    // first two characters, Level 3 needs an exact match, and any other level
                    // matches nothing. Levels 1 and 2 need the category code to be at least 2 or 4
                    // characters long.
                    Func<ProdInfo, bool> byCode = prodInfo =>
                    {
                        switch (prodCategoryInfo.Level)
                        {
                            case 1:
                                return prodInfo.CatCode.StartsWith(prodCategoryInfo.CatCode.Substring(0, 2));
                            case 2:
                                return prodInfo.CatCode.StartsWith(prodCategoryInfo.CatCode.Substring(0, 4));
                            case 3:
                                return prodInfo.CatCode == prodCategoryInfo.CatCode;
                            default:
                                return false;
                        }
                    };
                    // The Status test runs in the query, while the category test runs in memory on
                    // the returned list.
                    products = _productRepository.Query<ProdInfo>(x => (int)x.Status == -1)
                        .List().Where(byCode).ToList();
                }
                else
                {
                    products = _productRepository.Query<ProdInfo>(x => (int)x.Status == -1).List();
                }
                // Sorts by category full name and then product name, drops products already in
                // SelectedProds as judged by ProdInfoComparer, then sets contract status on what
                // remains.
                return RefreshContractStatus(products.OrderBy(x => x.CategoryInfo.CategoryFullName).ThenBy(x => x.ProdName).ToList().Except(_selectedProds, new ProdInfoComparer()).ToList());
            }
            // The callback always closes the child window first. A null result, or one that isn't
            // an IList<ProdInfo>, leaves the selection unchanged; otherwise the picks are appended
            // into a new collection so the setter raises a change notification.
            vm.InitInfoCollectionView(() => dataSource().ToObservableCollection(), null, ListSortDirection.Descending, x =>
            {
                this.CloseChildView();
                if (x == null)
                    return;
                var objInfos = x as IList<ProdInfo>;
                if (objInfos == null)
                    return;
                this.SelectedProds = _selectedProds.Concat(objInfos).ToList().ToObservableCollection();
            });
            this.ActivateItem(vm);
            // Relies on ChildViewLoaded having already run, because _childView stays null until
            // then.
            _childView.WindowState = ChildViewState.Open;
            this.HideReportView(false);
        }
        //判断是否存在合同价格
        protected List<ProdInfo> RefreshContractStatus(List<ProdInfo> list)
        {
            // Loads every contract once and checks each product against them in memory: a product
            // counts as contracted when any valid contract's ProdNos contains its ProdNo. The same
            // list is changed in place and returned.
            var contractRepository = Core.Container.IocApp.Get<IContractRepository>();
            var contractInfos = contractRepository.Query<ContractInfo>().List();
            foreach (var prodInfo in list)
            {
                prodInfo.IsContracted = contractInfos.Any(info => info.ProdNos.Contains(prodInfo.ProdNo) && info.IsValid);
            }
            return list;
        }

        public void RemoveProd(ProdInfo info)
        {
            this._selectedProds.Remove(info);
        }

        public void OpenProdCategorySelectionChildView()
        {
            var vm = IocApp.Get<IProdCategorySelectionViewModel>();
            vm.InitInfoCollectionView(null, x =>
            {
                this.CloseChildView();
                if (x == null)
                    return;
                var objInfos = x as IList<ProdCategoryInfo>;
                if (objInfos == null)
                    return;
                this.SelectedProdCategories = objInfos.ToObservableCollection();
                //重新选择产品类别后  清空之前选择的产品
                this.SelectedProds = new ObservableCollection<ProdInfo>();
            });
            this.ActivateItem(vm);
            _childView.WindowState = ChildViewState.Open;
            this.HideReportView(false);
        }

        public void RemoveProdCategory(ProdCategoryInfo info)
        {
            // Clears the category's IsSelected flag before dropping it from the selection.
            info.IsSelected = false;
            this._selectedProdCategories.Remove(info);
        }

        //编辑窗体的属性
        private ChildWindow _childView;
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
            // Re-raises IsReportViewHidden whenever the child window shows or hides, because that
            // property depends on the window's state.
            _childView.IsVisibleChanged += (sender, args) =>
            {
                NotifyOfPropertyChange(() => IsReportViewHidden);
            };
        }

        public virtual void CloseChildView()
        {
            _childView.WindowState = ChildViewState.Close;
        }

        private bool _isHidden;
        public bool IsReportViewHidden
        {
            get
            {
                // True when hidden explicitly or while the child window is open. Before
                // ChildViewLoaded runs, only the explicit flag counts.
                return _isHidden || (_childView != null && _childView.WindowState == ChildViewState.Open);
            }
        }

        public void HideReportView(bool isHidden)
        {
            // Passing false does not reveal the report while the child window is open, because the
            // open window state still makes the property true.
            _isHidden = isHidden;
            NotifyOfPropertyChange(() => IsReportViewHidden);
        }
    }
}
