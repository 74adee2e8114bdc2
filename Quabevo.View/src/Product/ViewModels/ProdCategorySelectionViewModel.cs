/*
 * Lets the user pick one product category from a list built on a multi-selection base. Assigning
 * CategoryInfos builds a view over a copy of the categories, sorted by OrderCode ascending.
 * Selection flags live on the ProdCategoryInfo items held in _categoryLevelDic.
 * ProdCatgoryChecked, GetSelectedInfos and Cancel all work through that dictionary, and while it
 * is null, GetSelectedInfos returns an empty list and Cancel clears nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.View.Interface;
using Caliburn.Micro;

namespace Quabevo.View.Product.ViewModels
{
    public class ProdCategorySelectionViewModel : ReadOnlyMultiSelectionViewModel<ProdCategoryInfo>,
        IProdCategorySelectionViewModel
    {
        /// <summary>
        /// Each tuple's Second item carries the IsSelected flag that the selection methods read and
        /// reset.
        /// </summary>
        private Dictionary<string, CommonTuple<string, ProdCategoryInfo>> _categoryLevelDic;
        private ObservableCollection<ProdCategoryInfo> _categoryInfos;

        public ObservableCollection<ProdCategoryInfo> CategoryInfos
        {
            get { return _categoryInfos; }
            set
            {
                _categoryInfos = value;
                // The view's source is a new collection copied from _categoryInfos, so later
                // changes to the assigned collection do not reach the sorted view.
                InitInfoCollectionView(
                    () => new ObservableCollection<ProdCategoryInfo>(_categoryInfos)
                    , "OrderCode", ListSortDirection.Ascending);
            }
        }
        public override string DisplayName
        {
            // Always returns the localized prompt, whatever value was passed to the setter.
            get { return GetLanguageValue("PleaseSelectCategory"); }
            set
            {
                base.DisplayName = value;
            }
        }
        private string _selectedProdCatText;

        public string SelectedProdCatText
        {
            get { return _selectedProdCatText; }
            set
            {
                _selectedProdCatText = value;
                NotifyOfPropertyChange(() => SelectedProdCatText);
            }
        }

        /// <summary>
        /// Setting this raises no change notification; ProdCatgoryChecked raises it explicitly.
        /// </summary>
        public bool CanConfirmSelected { get; set; }

        public override IList<ProdCategoryInfo> GetSelectedInfos()
        {
            if (_categoryLevelDic == null)
                return new List<ProdCategoryInfo>();
            return _categoryLevelDic.Where(x => x.Value.Second.IsSelected).Select(x => x.Value.Second).ToList();
        }
        public override void Cancel()
        {
            if (_categoryLevelDic != null)
                foreach (var keyValuePair in _categoryLevelDic)
                {
                    // Flags are cleared before base.Cancel, so a later GetSelectedInfos returns an
                    // empty list.
                    keyValuePair.Value.Second.IsSelected = false;
                }
            base.Cancel();
        }

        #region 该窗口其他需要的方法
        private ProdCategoryInfo _currentSelectedInfo;
        public void ProdCatgoryChecked(ProdCategoryInfo info)
        {
            if (_categoryLevelDic != null)
                foreach (KeyValuePair<string, CommonTuple<string, ProdCategoryInfo>> commonTuple in _categoryLevelDic)
                {
                    // Compares by reference, so every other entry is cleared and at most one stays
                    // selected.
                    if (commonTuple.Value.Second != info)
                    {
                        commonTuple.Value.Second.IsSelected = false;
                    }
                }
            // A null info throws here, after the other entries have already been cleared.
            SelectedProdCatText = info.CategoryFullName;
            info.IsSelected = true;
            CanConfirmSelected = true;
            NotifyOfPropertyChange(() => CanConfirmSelected);
        }
        #endregion
    }
}
