/*
 * Lets the user pick one product from a searchable list, or create a new product in a small detail
 * screen and pick that instead. Picking goes through SelectedAction, and a flag stops a second
 * pick on the same instance. When a new product is saved, the detail screen's callback adds it to
 * the shared cached list and to this list's own items. It then clears the filters so the product
 * is visible, selects it and hands it on. If the user asked to keep adding, the callback opens
 * another detail screen.
 */
using System;
using System.Linq;
using System.Windows;
using Quabevo.Core.Container;

using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Base;
using Quabevo.View.Interface;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.View.Product.ViewModels
{
    internal class ProductSelectionListManagerViewModel : ProductAdvancedSearchSelectionViewModel, IProductSelectionListManagerViewModel
    {
        #region 配置
        private bool _isShowContinueNew;
        public bool IsShowContinueNew
        {
            get { return _isShowContinueNew; }
            set
            {
                _isShowContinueNew = value;
                NotifyOfPropertyChange(() => IsShowContinueNew);
            }
        }

        /// <summary>
        /// Set by the first successful ConfirmSelected and never reset in this class, so later
        /// confirms on the same instance do nothing.
        /// </summary>
        private bool _haveSelected;
        #endregion
        #region 生成
        protected override void OnInitialize()
        {
            base.OnInitialize();
        }
        public ProductSelectionListManagerViewModel(IProdInfoService _ProdInfoService)
        {
            ProdInfoService = _ProdInfoService;

            IsDisplayNewButton = true;
            IsShowContinueNew = true;
        }
        #endregion
        #region IProductSelectionListManagerViewModel 成员
        public void AddInfo(object info)
        {

        }

        public void SetIsRelatedFiltered(bool isRelatedFiltered)
        {
            // true selects the related-only value for the related filter, and false selects the
            // show-all value.
            SetSearchValue(FilterRelatedFiltered, isRelatedFiltered ? ValueReleted : ValueAll);
        }

        public override void ConfirmSelected()
        {
            if (_haveSelected)
            {
                return;
            }
            SelectedAction(GetCurrentInfo());
            _haveSelected = true;
        }

        public virtual Thickness ActiveItemMargin
        {
            get
            {
                return new Thickness();
            }
        }

        public void New(ProdInfo prodInfo = null)
        {
            // Stops before any screen opens if the coding-rule check fails.
            if (!Base.ViewHelper.MakeCoding_Rule(ProdInfoService, ClassFactory.GetInstance<ICommonParamService>()))
            { return; }
            var detailViewModel = ClassFactory.GetInstance<IProductDetailMiniViewModel>();
            detailViewModel.DetailViewModelMode = DetailViewModelMode.New;
            detailViewModel.IsShowContinueNew = IsShowContinueNew;
            // Categories for the currently marked tree node are given to the detail before Init,
            // so the new product starts within that selection.
            var cat = ProdInfoService.GetProdCategorys(SelectMarkName);
            detailViewModel.InitCategory(cat);
            detailViewModel.SetIsPicAndAttachVisible(false);
            detailViewModel.Init(prodInfo, info =>
            {
                // Runs when the detail screen finishes. The related filter goes back to show-all
                // even when nothing was saved.
                if (IsDisplayRealatedFiltered)
                {
                    SetSearchValue(FilterRelatedFiltered, ValueAll);
                }
                // A null result means nothing was saved, so only the filter reset above takes
                // effect.
                if (info == null)
                {
                    return;
                }

                var currentInfo = info as ProdInfo;
                var all = ListDataFactory.GetInstance().UILoadpros(LoadType.ProdInfo);
                // Adds the product to the shared cache only when no cached product has the same
                // ProdName. Matching is by name, not by reference, so a new product that shares a
                // name with a cached one is left out of the cache.
                if (all != null && currentInfo != null && all.All(tr => tr.ProdName != currentInfo.ProdName))
                {
                    all.Add(currentInfo);
                }
                if (!_infos.Contains(currentInfo))
                {
                    _infos.Add(currentInfo);
                }
                // Moves the tree to "AllManager" and clears the filter before MoveCurrentTo. A
                // collection view cannot make an item current if its filter hides that item.
                SelectMarkName = LeftFilterKey = "AllManager";
                InfoCollectionViewFilter(null);
                _infoCollectionView.Refresh();
                _infoCollectionView.MoveCurrentTo(currentInfo);
                NotifyOfPropertyChange(() => InfosCount);
                InitTreeView();
                SelectedAction(currentInfo);

                // Continue-new calls New() with no template, which opens a fresh detail screen
                // that has this same callback.
                if (detailViewModel.ScreenContinueNew && detailViewModel.IsShowContinueNew)
                {
                    New();
                }
            });
            ActivateItem(detailViewModel);
        }
        #endregion
    }
}
