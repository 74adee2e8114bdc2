/*
 * Manages one filterable list of custom field definitions for products, purchase order bills and
 * suppliers. Initialization loads every CustomPropInfo from the repository, sorted by ParamOrder
 * and then Id, and tree selections narrow the view by kind. Modify opens the detail view model in
 * a maximized child window, and its callback swaps the edited item into the list. Delete clears a
 * field after confirmation and resets its data column. After either change, the matching product,
 * bill or supplier list manager is told to rebuild its custom fields, and ChildViewLoaded must
 * have supplied the child window before Modify or CloseChildView touch it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Domain.Infrastructure.CustomProperty;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Module.Infrastructure.ViewModels
{
    class CustomPropListManagerViewModel : ListManagerViewModel<CustomPropInfo>, ICustomPropListManagerViewModel
    {
        /// <summary>
        /// Set only by ChildViewLoaded. Modify maximizes it and CloseChildView returns it to normal
        /// size.
        /// </summary>
        private ChildWindow _childView;
        /// <summary>
        /// Read lazily by the filter predicate, so a re-filter always uses the latest tree
        /// selection.
        /// </summary>
        private CustomPropType? _selectedCommonParamType;
        private bool _isSelectedRoot;
        /// <summary>
        /// While true, filter requests from the tree are ignored.
        /// </summary>
        private bool _isFilterInfos;
        private string _selectMarkName;

        public bool IsSelectedRoot { get { return _isSelectedRoot; } set { _isSelectedRoot = value; NotifyOfPropertyChange(() => IsSelectedRoot); } }
        public override string DisplayName { get { return "自定义字段管理"; } set { base.DisplayName = value; } }
        public string SelectMarkName { get { return _selectMarkName; } set { _selectMarkName = value; NotifyOfPropertyChange(() => SelectMarkName); } }

        public CustomPropListManagerViewModel(ICustomPropRepository repository)
        {
            _repository = repository;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Ordering by ParamOrder and then Id matches the order GetTbNameAndValueName uses to
            // number columns.
            InitInfoCollectionView(
                () => _repository.Query<CustomPropInfo>(null, false).List(),
                null, new Tuple<string, ListSortDirection>("ParamOrder", ListSortDirection.Ascending), new Tuple<string, ListSortDirection>("Id", ListSortDirection.Ascending));

            IsSelectedRoot = true;
            // "AllManager" is the same mark FilterInfosByCommonParamType sets when no kind is
            // selected.
            SelectMarkName = "AllManager";
        }

        public override void Modify()
        {
            var currentInfo = GetCurrentInfo();

            if (currentInfo == null)
            {
                return;
            }

            // Matches on the exact runtime type, so the generic LoadModify gets the concrete
            // subclass. Each callback captures the original item so ModifyCompleted can replace
            // it.
            var type = currentInfo.GetType();
            var viewModel = IocApp.Get<ICustomPropDetailViewModel>();

            if (type == typeof(ProdCustomPropInfo))
            {
                viewModel.LoadModify<ProdCustomPropInfo>(currentInfo, (x) => { ModifyCompleted(currentInfo, x); });
            }
            else if (type == typeof(OrderBillCustomPropInfo))
            {
                viewModel.LoadModify<OrderBillCustomPropInfo>(currentInfo, (x) => { ModifyCompleted(currentInfo, x); });
            }
            else if (type == typeof(SupplierCustomPropInfo))
            {
                viewModel.LoadModify<SupplierCustomPropInfo>(currentInfo, (x) => { ModifyCompleted(currentInfo, x); });
            }

            ActivateItem(viewModel);

            _childView.WindowState = ChildViewState.Maximized;
        }

        /// <summary>
        /// The child window is closed first, so it also closes when the detail view returns null or
        /// an object that is not a CustomPropInfo, which leaves the list untouched.
        /// </summary>
        private void ModifyCompleted(CustomPropInfo currentInfo, object modifiedInfo)
        {
            CloseChildView();

            if (modifiedInfo == null)
            {
                return;
            }

            var customInfo = modifiedInfo as CustomPropInfo;
            if (customInfo == null)
            {
                return;
            }

            // Replaces rather than updates, because the returned object may be a different
            // instance from the one in the list.
            RemoveInfo(currentInfo);
            AddInfo(customInfo);

            _infoCollectionView.Refresh();

            if (customInfo is ProdCustomPropInfo)
            {
                // Passing null here rebuilds the other list's custom fields without naming a
                // removed column, unlike Delete.
                IocApp.Get<INormalProductListManagerViewModel>().InitCustomPropInfos(null);
            }
            else if (customInfo is OrderBillCustomPropInfo)
            {
                IocApp.Get<IPurchaseOrderBillListManagerViewModel>().InitCustomPropInfos(null);
            }
            else if (customInfo is SupplierCustomPropInfo)
            {
                IocApp.Get<INormalSupplierListManagerViewModel>().InitCustomPropInfos(null);
            }

            // Records in the application settings file that the custom field guide has reached
            // step 2.
            AppSetting appSetting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
            appSetting.CustomPropGuideKnownStep = 2;
            appSetting.SaveData(UnitOfWork.AppSettingPath);

            MessagePopUpPanel.Show("Message_ModifySuccessfully");
        }

        public override void Delete()
        {
            var currentInfo = GetCurrentInfo();

            if (currentInfo == null)
            {
                return;
            }

            // An empty PropName marks a field that is not enabled. Delete itself leaves fields in
            // that state, so deleting twice shows the warning instead.
            if (string.IsNullOrEmpty(currentInfo.PropName))
            {
                MessageDialogView.ShowDialog(SelfView, "该自定义字段未被启用，无法删除！", MessageDialogButton.OK, MessageDialogImage.Warning);
                return;
            }

            // Each kind gets its own warning: deleting the field also removes its values from
            // every product, bill or supplier.
            if (currentInfo is ProdCustomPropInfo)
            {
                if (MessageDialogView.ShowDialog(SelfView, "确定要删除吗？删除后，全部物品里的该字段信息会被一并删除！", MessageDialogButton.OKCancel, MessageDialogImage.Warning) == MessageDialogResult.Cancel)
                    return;
            }
            else if (currentInfo is OrderBillCustomPropInfo)
            {
                if (MessageDialogView.ShowDialog(SelfView, "确定要删除吗？删除后，全部订购单里的该字段信息会被一并删除！", MessageDialogButton.OKCancel, MessageDialogImage.Warning) == MessageDialogResult.Cancel)
                    return;
            }
            else if (currentInfo is SupplierCustomPropInfo)
            {
                if (MessageDialogView.ShowDialog(SelfView, "确定要删除吗？删除后，全部供应商里的该字段信息会被一并删除！", MessageDialogButton.OKCancel, MessageDialogImage.Warning) == MessageDialogResult.Cancel)
                    return;
            }

            string propValueName, tableName;
            // The column name comes from the item's position among _infos, so it is derived before
            // PropName is cleared and the repository delete runs.
            GetTbNameAndValueName(currentInfo, out propValueName, out tableName);
            // The table column is reset only when both a table and a column name were found. An
            // unknown subtype or an item missing from _infos skips it.
            if (_repository is ICustomPropRepository && !string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(propValueName))
            {
                (_repository as ICustomPropRepository).UpdateTableInfo(tableName, propValueName);
            }


            currentInfo.PropName = string.Empty;

            if (_repository is ICustomPropRepository)
            {
                (_repository as ICustomPropRepository).Delete(currentInfo, true);
            }

            _infoCollectionView.Refresh();
            this.NotifyAll();

            if (currentInfo is ProdCustomPropInfo)
            {
                // The freed column name goes to the matching list manager so it can drop that
                // field.
                IocApp.Get<INormalProductListManagerViewModel>().InitCustomPropInfos(propValueName);
            }
            else if (currentInfo is OrderBillCustomPropInfo)
            {
                IocApp.Get<IPurchaseOrderBillListManagerViewModel>().InitCustomPropInfos(propValueName);
            }
            else if (currentInfo is SupplierCustomPropInfo)
            {
                IocApp.Get<INormalSupplierListManagerViewModel>().InitCustomPropInfos(propValueName);
            }


            MessagePopUpPanel.Show("已成功删除。");
        }

        /// <summary>
        /// Derives the data column from the item's rank among loaded items with the same
        /// ParamOrder, ordered by Id. For example, items with Ids 3, 7 and 9 sharing ParamOrder 1
        /// give Id 7 "PropValue2". If the item is not found, both names stay empty unless the type
        /// still sets the table.
        /// </summary>
        private void GetTbNameAndValueName(CustomPropInfo currentInfo, out string propValueName, out string tableName)
        {
            propValueName = string.Empty;
            tableName = string.Empty;

            if (_infos != null && _infos.Any())
            {
                var query = from item in _infos
                            where item != null && item.ParamOrder == currentInfo.ParamOrder
                            orderby item.Id
                            select item;

                var customInfos = query.ToList();
                var index = customInfos.IndexOf(currentInfo);

                if (index >= 0 && index < customInfos.Count)
                {
                    propValueName = "PropValue" + (index + 1);
                }
            }


            if (currentInfo is ProdCustomPropInfo)
            {
                tableName = "PROD_INFO";
            }
            else if (currentInfo is OrderBillCustomPropInfo)
            {
                tableName = "BILL_PURCHASE_ORDER";
            }
            else if (currentInfo is SupplierCustomPropInfo)
            {
                tableName = "SUPPLIER_INFO";
            }
        }

        public void CommonParamTypeSelected(RoutedPropertyChangedEventArgs<object> e)
        {
            CustomPropType? type = null;
            // Only the tree item's SelectMark is used. A mark other than the three kind names, or
            // no selection, leaves type null, which shows all kinds.
            if (e != null && e.NewValue != null && e.NewValue is System.Windows.Controls.TreeViewItem)
            {
                switch ((e.NewValue as TreeViewItemEx).SelectMark)
                {
                    case "ProdCustomPropInfo": type = CustomPropType.ProdCustomPropInfo; break;
                    case "OrderBillCustomPropInfo": type = CustomPropType.OrderBillCustomPropInfo; break;
                    case "SupplierCustomPropInfo": type = CustomPropType.SupplierCustomPropInfo; break;
                    default:
                        break;
                }
            }

            if (type == null)
            {
                FilterInfosByCommonParamType(null);
            }
            else
            {
                FilterInfosByCommonParamType(type);
            }
        }

        private void FilterInfosByCommonParamType(CustomPropType? commonParamType)
        {
            if (_isFilterInfos)
            {
                return;
            }

            _selectedCommonParamType = commonParamType;

            // SaftyGetProperty wraps the CustomInfoType lookup for each item, and CompareContains
            // keeps items whose type text contains the selected kind's name.
            InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, CustomPropInfo>(info => info.CustomInfoType.CompareContains(_selectedCommonParamType.ToString())));

            // The mark mirrors the enum name, which is the same string the tree items carry as
            // SelectMark.
            SelectMarkName = commonParamType == null ? "AllManager" : commonParamType.ToString();
        }

        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
        }

        public virtual void CloseChildView()
        {
            _childView.WindowState = ChildViewState.Normal;
        }

        public override void New()
        {
        }

        public override void Read()
        {
        }

    }
}
