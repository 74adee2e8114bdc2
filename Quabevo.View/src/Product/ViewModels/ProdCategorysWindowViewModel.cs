/*
 * Hosts category screens as the active items of a multi-selection window. On activation it shows
 * the category selection screen, and ShowNewProdCategorysWindow swaps in the category detail
 * screen. Each switch copies the new item's display name into the window's own title.
 * SelectCategory and ChooseNewCategorys end by passing a list of categories to SelectedAction,
 * while CancelCategory defers to the base cancel.
 */
using System.Collections.Generic;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.View.Interface;

namespace Quabevo.View.Product.ViewModels
{
    public class ProdCategorysWindowViewModel :ReadOnlyMultiSelectionViewModel<ProdCategoryInfo>, IProdCategorysWindowViewModel
    {
        #region Display Name
        /// <summary>
        /// Backs DisplayName; it is filled from the active item's display name rather than from a
        /// language resource.
        /// </summary>
        private string _displayName;
        #endregion

        #region Activation
        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        protected override void OnViewLoaded(object view)
        {
        }
        #endregion


        public void ShowNewProdCategorysWindow()
        {
            // The detail screen is resolved from ClassFactory and becomes the active item, which
            // also updates the title through ChangeActiveItem.
            var addViewModel = ClassFactory.GetInstance<IActiveItemProdCategoryDetailViewModel>();
            this.ActivateItem(addViewModel);
        }

        #region IScreen Members
        protected override void OnActivate()
        {
            // The selection screen is activated before the base activation runs.
            var categorys = ClassFactory.GetInstance<ICProdCategorySelectionViewModel>();
            this.ActivateItem(categorys);
            base.OnActivate();
        }

        /// <summary>
        /// Runs the base switch first, then mirrors newItem's DisplayName into this window's title,
        /// raising a change notification through the setter.
        /// </summary>
        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
            this.DisplayName = newItem.DisplayName;
        }

        public override string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                this._displayName = value;
                this.NotifyOfPropertyChange(() => this.DisplayName);
            }
        } 
        #endregion

        #region IProdCategorySelectionViewModel Members
        public void CancelCategory()
        {
            base.Cancel();
        }

        public void SelectCategory(IList<ProdCategoryInfo> categorys)
        {
            this.SelectedAction(categorys);
        }

        /// <summary>
        /// Wraps the single category in a one-element list, so SelectedAction receives the same
        /// shape as from SelectCategory.
        /// </summary>
        public void ChooseNewCategorys(ProdCategoryInfo CurrentInfo)
        {
            IList<ProdCategoryInfo> categs = new List<ProdCategoryInfo>() { CurrentInfo };
            this.SelectedAction(categs);
        }
        #endregion
    }
}
