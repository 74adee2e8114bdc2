/*
 * Backs the dialog for adding or editing a product category. LoadNewInfo and LoadModifyInfo fill
 * CurrentInfo and ParentCategoryInfo from AnotherInfo. The user can pick a different parent in a
 * child selection view, whose callback rewrites both objects. Save rejects new categories under
 * "other", derives the level from the parent, then inserts or updates through IProdInfoService,
 * closes and reloads the product list tree if it is loaded. OnActivate ties CanSave to changes of
 * the category name. The subclass at the end marks the view as hosted inside the category window,
 * so a saved category is then chosen there.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Infrastructure;
using Quabevo.Shell.Interface;
using Quabevo.View.Interface;
using Quabevo.View.Product.Views;

namespace Quabevo.View.Product.ViewModels
{
    public class ProdCategoryDetailViewModel : DetailViewModel<ProdCategoryInfo>, IProdCategoryDetailViewModel
    {

        private bool _isSameName;

        public bool IsSameName
        {
            get { return _isSameName; }
            set
            {
                _isSameName = value;
                NotifyOfPropertyChange(() => IsSameName);
            }
        }

        /// <summary>
        /// This public property with an underscore name is the backing store of ParentCategoryInfo;
        /// assigning it directly sends no change notification.
        /// </summary>
        public ProdCategoryInfo _parentCategoryInfo { get; set; }

        public ProdCategoryInfo ParentCategoryInfo
        {
            get { return _parentCategoryInfo; }
            set
            {
                _parentCategoryInfo = value;
                NotifyOfPropertyChange(() => ParentCategoryInfo);
            }
        }

        private IList<ProdCategoryInfo> _prodCategoryInfos;
        public IList<ProdCategoryInfo> ProdCategoryInfos
        {
            get { return _prodCategoryInfos; }
            set
            {
                _prodCategoryInfos = value;
                NotifyOfPropertyChange(() => ProdCategoryInfos);
            }
        }

        private ProdCategoryInfo _selectedProdCategoryInfo;
        /// <summary>
        /// A null value is stored, but it returns before notifying and before touching CurrentInfo.
        /// A non-null value makes it CurrentInfo's parent one level deeper, so a selected level 1
        /// gives level 2. CurrentInfo must therefore already be set.
        /// </summary>
        public ProdCategoryInfo SelectedProdCategoryInfo
        {
            get { return _selectedProdCategoryInfo; }
            set
            {
                _selectedProdCategoryInfo = value;
                if (value == null)
                { return; }
                NotifyOfPropertyChange(() => SelectedProdCategoryInfo);
                CurrentInfo.ParentCatCode = value.CatCode;
                CurrentInfo.Level = value.Level + 1;
            }
        }
        public override bool CanSave
        {
            get
            {
                // The getter ignores the base value and is recomputed every time: saving needs a
                // current category with a non-empty name.
                return CurrentInfo != null && CurrentInfo.CategoryName.IsNotNullOrEmpty();
            }

            set
            {
                base.CanSave = value;
            }
        }
        public ProdCategoryDetailViewModel()
        {
            // The base class shows these texts in new mode and modify mode respectively.
            _newDiaplayName = ScreenViewModel.GetLanguageValue("AddProdCategory");
            _modifyDiaplayName = ScreenViewModel.GetLanguageValue("ModifyProdCategory");
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Re-raises CanSave whenever CategoryName changes on the current category, so the save
            // command updates as the user types.
            CurrentInfo.SubscribeNotify(
                (s, e) =>
                {
                    if (e.PropertyName == "CategoryName")
                    {
                        this.NotifyOfPropertyChange(() => CanSave);
                    }
                }, this);
        }
        public virtual bool IsModify
        {
            get
            {
                return DetailViewModelMode == DetailViewModelMode.Modify;
            }
        }
        public override void LoadNewInfo()
        {
            // The fresh category is created first because the SelectedProdCategoryInfo setter
            // below writes the parent code and level into CurrentInfo.
            CurrentInfo = ProdCategoryInfo.New();
            if (AnotherInfo == null)
            {
                ParentCategoryInfo = ProdCategoryInfo.AllCategoryInfo;
                SelectedProdCategoryInfo = ParentCategoryInfo;
            }
            else
            {

                // The "AllManager" marker, like having no caller object, makes the root the
                // parent. It also sets the root's full name to its name before the list is
                // re-notified.
                if (AnotherInfo.ToString() == "AllManager")
                {
                    ParentCategoryInfo = ProdCategoryInfo.AllCategoryInfo;
                    SelectedProdCategoryInfo = ParentCategoryInfo;
                    ParentCategoryInfo.CategoryFullName = ParentCategoryInfo.CategoryName;
                    NotifyOfPropertyChange(() => ProdCategoryInfos);
                    return;
                }
                // Otherwise the caller's category is both the displayed parent and the selection.
                // If AnotherInfo is not a ProdCategoryInfo, the cast yields null and the setter
                // leaves CurrentInfo's parent unset.
                ParentCategoryInfo = SelectedProdCategoryInfo = AnotherInfo as ProdCategoryInfo;
                NotifyOfPropertyChange(() => ProdCategoryInfos);
            }
        }

        public override void LoadModifyInfo()
        {
            // With no caller object, CurrentInfo is left as it already was.
            if (AnotherInfo != null)
            {
                // Edits go to a copy, so cancelling leaves the list item unchanged. The copy keeps
                // the stored row's key and added time, which the local update writes by.
                CurrentInfo = ProdCategoryInfo.Copy(AnotherInfo as ProdCategoryInfo);
                CurrentInfo.Id = (AnotherInfo as ProdCategoryInfo).Id;
                CurrentInfo.AddedTime = (AnotherInfo as ProdCategoryInfo).AddedTime;

                // Editing a level 3 category this way yields a level 2 parent, and Save then
                // recomputes 2 + 1 = 3, so the level stays the same.
                if (CurrentInfo != null && CurrentInfo.ParentCatCode.IsNotNullOrEmpty())
                {
                    // A sub-category (the tree's rows carry the parent's code, not its name): the
                    // parent sits one level above the category, and Save derives the level from it.
                    ParentCategoryInfo = new ProdCategoryInfo { CategoryName = CurrentInfo.ParentCatName, CatCode = CurrentInfo.ParentCatCode, Level = CurrentInfo.Level - 1 };

                }
                else
                { ParentCategoryInfo = ProdCategoryInfo.AllCategoryInfo; }
            }
        }
        public void OpenProdCategorySelectionChildView()
        {

            // The selection view reports its choice through ResequeryReturnThenCloseChildView,
            // which closes the child view before applying the chosen parent.
            var prodCategoryCheckBoxSelectionView = ClassFactory.GetInstance<IProdCategoryCheckBoxSelectionViewModel>();
            prodCategoryCheckBoxSelectionView.InitInfoCollectionView(() => null, ResequeryReturnThenCloseChildView, null);
            ActivateItem(prodCategoryCheckBoxSelectionView);
            _childView.WindowState = ChildViewState.NormalScreenShow;
        }

        public override void Save()
        {

            // New categories cannot be created under the "other" category; editing one that is
            // already there is still allowed.
            if (DetailViewModelMode == DetailViewModelMode.New && CurrentInfo.ParentCatCode == "other")
            {
                var errorMsg = ScreenViewModel.GetLanguageValue("CannotCreateInOtherCategoryMsg");
                Special.Theme.Views.MessageDialogView.ShowDialog(this.SelfView, errorMsg, Special.Theme.Views.MessageDialogButton.OK);
                return;
            }
            // The root marker "AllManager" is stored as no parent code, so top-level categories
            // keep a null ParentCatCode.
            CurrentInfo.ParentCatCode = CurrentInfo.ParentCatCode == "AllManager" ? null : CurrentInfo.ParentCatCode;

            // The level always follows the current parent object, whether it came from loading or
            // from the selection view; for example, a parent at level 1 gives level 2.
            CurrentInfo.Level = ParentCategoryInfo.Level + 1;

            // The categories are kept in the local PROD_CATEGORY_INFO, which the product tree and the products read.
            var prodInfoService = ClassFactory.GetInstance<IProdInfoService>();
            if (DetailViewModelMode == DetailViewModelMode.New)
            {
                // For a top-level category no parent is passed to code generation; otherwise the
                // displayed parent is passed.
                CurrentInfo.CatCode = prodInfoService.GenerateCatCode(CurrentInfo, CurrentInfo.ParentCatCode == null ? null : ParentCategoryInfo);
                prodInfoService.InsertProdCategory(CurrentInfo);
            }
            else if (DetailViewModelMode == DetailViewModelMode.Modify)
            {
                prodInfoService.UpdateProdCategory(CurrentInfo);
            }
            // The dialog closes before the optional selection in the category window and before
            // the list reload, so both run after it is gone.
            IsNetError = false;
            this.TryClose();
            if (isnoDialog)
            {
                var prodCategoryView = ClassFactory.GetInstance<IProdCategorysWindowViewModel>();
                prodCategoryView.ChooseNewCategorys(CurrentInfo);
            }

            var normalProductListManagerView = ClassFactory.GetInstance<INormalProductListManagerViewModel>();
            // The product list is only reloaded if it has already been initialized.
            if (normalProductListManagerView.IsInitialized)
            {
                normalProductListManagerView.RetryLoadDataWithTree();
            }
        }
        /// <summary>
        /// True when this detail is shown inside the category window rather than as its own
        /// dialog; a saved new category is then chosen in that window.
        /// </summary>
        protected virtual bool isnoDialog { get { return false; } }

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

        private void ResequeryReturnThenCloseChildView(object x)
        {
            CloseChildView();
            // A cancelled selection (null) or a result that is not a category only closes the
            // child view.
            if (x == null)
            {
                return;
            }
            var CategoryInfo = x as ProdCategoryInfo;
            if (CategoryInfo == null)
            { return; }
            // The chosen category's fields go into a new parent object, so the one shown before
            // (the root or the caller's tree item) is left as it was; its demo flag comes along.
            ParentCategoryInfo = new ProdCategoryInfo { IsDemo = CategoryInfo.IsDemo };
            ParentCategoryInfo.CatCode = CategoryInfo.CatCode;
            ParentCategoryInfo.CategoryName = CategoryInfo.CategoryName;
            ParentCategoryInfo.CategoryFullName = CategoryInfo.CategoryFullName;
            ParentCategoryInfo.Level = CategoryInfo.Level;
            // Both branches clear the code and set the level and the parent code. Only a parent
            // outside "other" passes a set demo flag on to the new category.
            if (CategoryInfo.CatCode != "other")
            {
                CurrentInfo.CatCode = null;
                CurrentInfo.Level = CategoryInfo.Level + 1;
                if (ParentCategoryInfo.IsDemo.GetValueOrDefault())
                {
                    CurrentInfo.IsDemo = true;
                }
                CurrentInfo.ParentCatCode = CategoryInfo.CatCode;
            }
            else
            {
                CurrentInfo.CatCode = null;
                CurrentInfo.Level = CategoryInfo.Level + 1;
                CurrentInfo.ParentCatCode = CategoryInfo.CatCode;
            }
            NotifyOfPropertyChange(() => ParentCategoryInfo);
            NotifyOfPropertyChange(() => CategoryInfo);
        }
    }

    /// <summary>
    /// Runs the same logic but always shows the add-category title, and marks itself as hosted in
    /// the category window so Save chooses the new category there.
    /// </summary>
    public class ActiveItemProdCategoryDetailViewModel : ProdCategoryDetailViewModel, IActiveItemProdCategoryDetailViewModel
    {
        public override string DisplayName { get { return GetLanguageValue("AddProdCategory"); } set { base.DisplayName = value; } }

        protected override bool isnoDialog { get { return true; } }

    }
}
