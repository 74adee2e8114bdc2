/*
 * Lets another screen pick one supplier from the list. On initialize it applies the related-value
 * filter, drops that value if nothing matches, and then filters. Confirming hands the current row
 * to SelectedAction. New opens a small supplier form, either inside this screen or in the shell's
 * selection area. The form's save callback adds the supplier to the shared list, the group tree
 * and its group, then passes it to SelectedAction as if the user had picked it.
 */
using System.ComponentModel.Composition;
using System;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface;
using Caliburn.Micro;

using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using System.ComponentModel;
using System.Windows.Input;

// ReSharper disable CheckNamespace
namespace Quabevo.View.Supplier.ViewModels
// ReSharper restore CheckNamespace
{
    [Export(typeof(ISupplierInfoSelectionListManagerViewModel))]
    internal class SupplierInfoSelectionListManagerViewModel : SupplierAdvancedSearchSelectionViewModel, ISupplierInfoSelectionListManagerViewModel
    {
        /// <summary>
        /// Setting the view also notifies IsDisplayRealatedFiltered so bindings check again whether
        /// the related filter applies.
        /// </summary>
        public override ICollectionView InfoCollectionView { get { return base.InfoCollectionView; } set { base.InfoCollectionView = value; NotifyOfPropertyChange(() => IsDisplayRealatedFiltered); } }

        #region 继承

        protected override void OnInitialize()
        {
            base.OnInitialize();
            SetSearchValue(FilterRelatedFiltered, ValueReleted);
            // If the related filter leaves no rows, for example when no supplier matches
            // ValueReleted, its value is reset to empty so the picker shows the full list.
            if (InfoCollectionView.IsEmpty)
            {
                SetSearchValue(FilterRelatedFiltered, "");
            }
            FilterInfos();
        }

        #endregion
        #region 针对界面的属性

        /// <summary>
        /// True once a related-filter function is set.
        /// </summary>
        public bool IsDisplayRealatedFiltered { get { return _funcInfoCollectionFilterMember != null; } }

        #endregion
        #region  新增


        public bool IsPopupView
        {
            get; set;
        }
        #endregion

        private readonly object _monitorFilterInfos = new object();
        [ImportingConstructor]
        public SupplierInfoSelectionListManagerViewModel(ISupplierInfoService supplierRepository, ISysAdminParamService SysAdminParamRepository)
        {
            SupplierInfoService = supplierRepository;
            sysAdminParamService = SysAdminParamRepository;
            IsDisplayNewButton = true;
        }

        #region    继承的方法

        public override void ConfirmSelected()
        {
            SelectedAction(GetCurrentInfo());
        }
        #endregion

        protected override void OnActivate()
        {
            base.OnActivate();
        }
        /// <summary>
        /// 新增.
        /// </summary>
        public void New(SupplierInfo supplierInfo = null)
        {
            var detail = ClassFactory.GetInstance<ISupplierDetailMiniViewModel>();
            detail.DetailViewModelMode = DetailViewModelMode.New;
            detail.IsPopupView = IsPopupView;
            // With no group selected (or all groups), the new supplier goes to the "other" group.
            if (SelectMarkName.IsNullOrEmpty() || SelectMarkName == MenuAllGroup)
            {
                SelectMarkName = "other";
            }
            // Tree keys carry a "GROUP_CODE" prefix that is stripped before matching, so
            // "GROUP_CODE003" looks up code "003" and "other" stays "other". When no group
            // matches, InitGroupInfo receives null.
            var info = SupplierInfoService.GetSupplierGroupInfos().ToList().FirstOrDefault(childInfo => childInfo.GroupCode == SelectMarkName.Replace("GROUP_CODE", ""));
            detail.InitGroupInfo(info);
            detail.Init(supplierInfo, NetSupplierInfo);
            // In a popup the form becomes this screen's active item; otherwise the shell shows it
            // in its selection area.
            if (IsPopupView)
            {
                ActivateItem(detail);
                return;
            }
            ClassFactory.GetInstance<IShellViewModel>().ProdSelectChildViewModel = detail;
            ClassFactory.GetInstance<IShellViewModel>().OpenSelectionContentControl();


        }

        private void NetSupplierInfo(object info)
        {
            // Save callback for the form. The shared supplier list gains the new supplier only if
            // no entry already has the same SupplierName, and its group name is taken from the
            // group found by GROUP_CODE.
            if (info == null)
            {
                return;
            }
            var currentInfo = info as SupplierInfo;

            var allInfos = ListDataFactory.GetInstance().OtherModelLoadSupplierInfos();
            if (allInfos != null && currentInfo != null)
            {
                if (allInfos.All(tr => tr.SupplierName != currentInfo.SupplierName))
                {
                    currentInfo.GroupInfo = SupplierInfoService.GetSupplierGroupInfoByCode(currentInfo.GROUP_CODE);
                    currentInfo.GroupName = currentInfo.GroupInfo.GroupName;
                    allInfos.Add(currentInfo);
                }
            }
            // Re-filtering with no predicate and refreshing makes the new row visible, and it then
            // becomes the current item.
            InfoCollectionViewFilter();
            InfoCollectionView.Refresh();
            InfoCollectionView.MoveCurrentTo(currentInfo);
            NotifyOfPropertyChange(()=>InfosCount);
            // The tree is rebuilt and the supplier is added to the node keyed "GROUP_CODE" plus
            // its group code. The filters are then reset to all groups and the supplier is
            // returned through SelectedAction.
            InitGroupTree();
            SupplierGroupView group = GroupInfos.FirstOrDefault(x => x.Key == string.Format("GROUP_CODE{0}", currentInfo.GROUP_CODE));
            group.Suppliers.Add(currentInfo);
            SelectMarkName = LeftFilterKey = MenuAllGroup;
            SelectedAction(currentInfo);
        }
        #region 字段
        #endregion
    }
}
