/*
 * Loads the product category tree by a request when the screen initializes. It keeps the tree as a
 * collection view sorted by OrderCode and as a lookup by category code. It then turns the user's
 * check-box ticks into one chosen category. The response callback assigns CategoryInfos, which
 * rebuilds the view. ConfirmSelected later reads the IsSelected flags on those same objects and
 * hands one category, or null, to SelectedAction, while Cancel always hands null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;

namespace Quabevo.View.Product.ViewModels
{
    public class ProdCategoryCheckBoxSelectionViewModel :
        ReadOnlyListManagerViewModel<ProdCategoryInfo>, IProdCategoryCheckBoxSelectionViewModel
    {
        private ProdCategoryInfo _selectedProvince;
        /// <summary>
        /// Filled by the response callback with entries for the first three tree levels, keyed by
        /// CatCode, each holding the category name with its object; a repeated CatCode keeps the
        /// entry written last.
        /// </summary>
        private Dictionary<string, CommonTuple<string, ProdCategoryInfo>> _categoryLevelDic;
        private ObservableCollection<ProdCategoryInfo> _categoryInfos;    

        public ProdCategoryInfo SelectedProvince
        {
            get
            {
                return this._selectedProvince;
            }
            set
            {
                this._selectedProvince = value;
                this.NotifyOfPropertyChange(() => this.SelectedProvince);
            }
        }

        public ObservableCollection<ProdCategoryInfo> CategoryInfos
        {
            get
            {
                return _categoryInfos;
            }
            set
            {
                this._categoryInfos = value;
                // Every assignment rebuilds the info collection view from a new collection built
                // over the assigned items, ordered ascending by OrderCode.
                this.InitInfoCollectionView(() => new ObservableCollection<ProdCategoryInfo>(this._categoryInfos), "OrderCode", ListSortDirection.Ascending, null);
            }
        }
        public ICollectionView SelectedCitiesSourceView { get; set; }
        public ObservableCollection<ProdCategoryInfo> CategoryInfoList { get; set; }

        #region View Activation Events

        /// <summary>
        /// The request starts here, so CategoryInfos stays null until its response arrives.
        /// </summary>
        protected override void OnInitialize()
        {
            InitTreeView();
        }

        /// <summary>
        /// Requests the category list and, in the typed response callback, stores the top level,
        /// then walks two more levels of Children. At the first two levels it replaces each
        /// non-null Children collection with one that has no null entries.
        /// </summary>
        private void InitTreeView()
        {
            ScreenViewModelExtension.QuabevoRequest(
                this,
                QuabevoProductCategoryRequestInfo.GetCategoryList,
                ard => ard.SaftyInvoke<QuabevoProductCategoryResponse>(
                    quabevoResponse =>
                    {
                        this.CategoryInfos = (ObservableCollection<ProdCategoryInfo>)quabevoResponse.Infos.ToList().ToObservableCollection();
                        // The CategoryInfos setter raises no change notification itself, so this
                        // line tells bindings the property changed.
                        this.NotifyOfPropertyChange(()=>CategoryInfos);
                        // A new dictionary for each response, so a repeated request keeps no codes
                        // from an earlier list.
                        this._categoryLevelDic = new Dictionary<string, CommonTuple<string, ProdCategoryInfo>>();
                        foreach (var info in this.CategoryInfos)
                        {
                            this._categoryLevelDic[info.CatCode] = new CommonTuple<string, ProdCategoryInfo>(info.CategoryName, info);
                            if (info.Children != null)
                            {
                                info.Children = (ObservableCollection<ProdCategoryInfo>)info.Children.Where(x => x != null).ToList().ToObservableCollection();
                                foreach (var t in info.Children)
                                {
                                    if (t != null)
                                    {
                                        this._categoryLevelDic[t.CatCode] = new CommonTuple<string, ProdCategoryInfo>(t.CategoryName, t);
                                        if (t.Children != null)
                                        {
                                            // Third-level categories are indexed here, but their
                                            // own Children are neither filtered nor visited.
                                            t.Children = (ObservableCollection<ProdCategoryInfo>)t.Children.Where(x => x != null).ToList().ToObservableCollection();
                                            foreach (var categoryInfo in t.Children)
                                            {
                                                if (categoryInfo != null)
                                                {
                                                    this._categoryLevelDic[categoryInfo.CatCode] = new CommonTuple<string, ProdCategoryInfo>(categoryInfo.CategoryName, categoryInfo);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }));
        }

        #endregion

        #region IScreen Members
        /// <summary>
        /// The getter always returns the localized text for the PleaseSelectParentCategory key, so
        /// a value passed to the setter reaches the base but is not returned from here.
        /// </summary>
        public override string DisplayName
        {
            get { return GetLanguageValue("PleaseSelectParentCategory"); }
            set { base.DisplayName = value; }
        }
        #endregion

        #region IProdCategoryCheckBoxSelectionViewModel Members
        /// <summary>
        /// Picks the last selected top-level category, replaced by its last selected direct child
        /// if any; deeper levels are not examined. Example: A is ticked with children A1 and A2
        /// ticked, then B is ticked with no ticked children, which gives B; without B ticked it
        /// gives A2. With nothing ticked, null is passed.
        /// </summary>
        public override void ConfirmSelected()
        {
            ProdCategoryInfo cateFirst = null;
            // Before the response has set CategoryInfos, nothing counts as selected.
            foreach (var info in CategoryInfos ?? Enumerable.Empty<ProdCategoryInfo>())
            {
                if (info.IsSelected)
                {
                    cateFirst = info;
                    if (info.Children != null)
                    {
                        foreach (var child in info.Children)
                        {
                            if (child.IsSelected)
                            {
                                cateFirst = child;
                            }
                        }
                    }
                }
            }
            this.SelectedAction(cateFirst);
        }

        /// <summary>
        /// Reports no choice by passing null, the same value ConfirmSelected passes when nothing is
        /// ticked.
        /// </summary>
        public void Cancel()
        {
            this.SelectedAction(null);
        }
        #endregion
    }
}
