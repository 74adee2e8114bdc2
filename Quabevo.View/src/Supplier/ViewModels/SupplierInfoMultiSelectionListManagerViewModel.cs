/*
 * Middle layer of the supplier picker. It stores the injected services in the search base's fields
 * and turns on the cache reload. It toggles suppliers in SelectedInfos by supplier number and
 * keeps CanConfirmSelected in step with that collection. Cancel reports null through
 * SelectedAction. New opens a supplier detail screen in New mode; a saved supplier is added to the
 * list, the filter is cleared, and the new supplier becomes current.
 */
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Data.Service;
using Caliburn.Micro;
using Quabevo.View.Interface;
using Quabevo.View.Supplier.ViewModels;
using Quabevo.Data.Entity;

namespace Quabevo.View.Supplier.ViewModels
{
    internal class SupplierInfoMultiSelectionListManagerViewModel : SupplierAdvancedSearchSelectionViewModel,
        ISupplierInfoMultiSelectionListManagerViewModel
    {
        public SupplierInfoMultiSelectionListManagerViewModel(ISupplierInfoService supplierRepository, ISysAdminParamService SysAdminParamRepository)
        {
            SupplierInfoService = supplierRepository;
            sysAdminParamService = SysAdminParamRepository;
            IsDisplayNewButton = true;
        }

        #region 初始化加载
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Example: removing the last selected supplier leaves Count at 0, which turns
            // CanConfirmSelected off.
            SelectedInfos.CollectionChanged += (_, __) =>
            {
                CanConfirmSelected = SelectedInfos.Count > 0;
            };
        }

        #endregion

        #region 窗体基类方法

        public override void Cancel()
        {
            if (SelectedAction != null)
            {
                SelectedAction(null);
            }
        }

        #endregion

        #region 界面事件

        /// <summary>
        /// 勾选/取消勾选供应商（按SupplierNo匹配），确定时传出SelectedInfos
        /// </summary>
        public void Select(SupplierInfo info)
        {
            // Matches by SupplierNo, so passing a different instance with the same number removes
            // the stored one. IsSelected is set only on the instance passed in.
            var selectedInfo = SelectedInfos.FirstOrDefault(x => x.SupplierNo == info.SupplierNo);
            if (selectedInfo == null)
                SelectedInfos.Add(info);
            else
                SelectedInfos.Remove(selectedInfo);
            info.IsSelected = selectedInfo == null;
        }

        public void New()
        {
            var viewModel = ClassFactory.GetInstance<ISupplierDetailViewModel>();
            viewModel.DetailViewModelMode = Core.ViewModelComponent.ViewModels.DetailViewModelMode.New;
            viewModel.Init(null, info =>
            {
                // A null result from the detail screen leaves the list untouched.
                if (info == null)
                {
                    return;
                }
                var supplier = info as SupplierInfo;
                Infos.Add(supplier);
                // Clearing the filter ensures the new supplier is visible before it is made
                // current; in the derived picker this also resets CurrentFilter.
                InfoCollectionViewFilter(null);
                InfoCollectionView.Refresh();
                InfoCollectionView.MoveCurrentTo(supplier);
                SelectMarkName = LeftFilterKey = MenuAllGroup;
            });
            ActivateItem(viewModel);
        }

        #endregion
    }
}
