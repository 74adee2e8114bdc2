/*
 * A view model that loads the product category tree through a request and lets the user pick one
 * category from it. The request callback replaces CategoryInfos and builds _categoryLevelDic, a
 * flat lookup of the top three tree levels. Selection, confirm and cancel all work on that lookup.
 * ProdCatgoryChecked clears every other entry, so only one category stays selected even though the
 * base class is multi-selection. Confirm and cancel then pass the result to the
 * IProdCategorysWindowViewModel obtained from ClassFactory.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Core.Container;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.View.Interface;
using Quabevo.Core.Common;
using Quabevo.Shell.Interface.ViewModels;
using Caliburn.Micro;

namespace Quabevo.View.Product.ViewModels
{
    public class CProdCategorySelectionViewModel :  ReadOnlyMultiSelectionViewModel<ProdCategoryInfo>,ICProdCategorySelectionViewModel
    {
        /// <summary>
        /// Flat index keyed by CatCode, each value pairing the category name with its node. A
        /// repeated CatCode overwrites the earlier entry. It stays null until the request callback
        /// runs.
        /// </summary>
        private Dictionary<string,CommonTuple<string,ProdCategoryInfo>> _categoryLevelDic;
       
        private ObservableCollection<ProdCategoryInfo> _categoryInfos;
        public ObservableCollection<ProdCategoryInfo> CategoryInfos
        {
            get { return _categoryInfos; }
            set
            {
                _categoryInfos = value;
                // The collection view is rebuilt from a copy of the new list, sorted by OrderCode
                // ascending. The setter raises no change notification itself.
                InitInfoCollectionView(() => { return new ObservableCollection<ProdCategoryInfo>(_categoryInfos); },
                    "OrderCode", ListSortDirection.Ascending);
               
            }
        }


        public override string DisplayName
        {
            get { return GetLanguageValue("PleaseSelectCategory"); }
            // The getter never reads the base value, so whatever is assigned here, the displayed
            // title stays the localized "PleaseSelectCategory" text.
            set { base.DisplayName = value; }
        }

        //Tree
        private string _selectedProdCatText;
        public string SelectedProdCatText
        {
            get { return _selectedProdCatText; }
            set { _selectedProdCatText = value; NotifyOfPropertyChange(()=>SelectedProdCatText); }
        }
        private ProdCategoryInfo _currentSelectedInfo;

        //Sign
        public bool CanPConfirmSelected { get; set; }


        protected override void OnInitialize()
        {
            InitTreeView();
        }

        private void InitTreeView()
        {
            // The result handler fills both CategoryInfos and the lookup, so selection members
            // depend on this callback having run.
            this.QuabevoRequest(QuabevoProductCategoryRequestInfo.GetCategoryList, ar =>
            {

                var result = ar as QuabevoProductCategoryResponse;
                IsNetError = false;
                CategoryInfos = result.Infos.ToList().ToObservableCollection();
                // Raised here because the CategoryInfos setter does not notify.
                NotifyOfPropertyChange(() => CategoryInfos);

                _categoryLevelDic = new Dictionary<string, CommonTuple<string, ProdCategoryInfo>>();
                foreach (var info in CategoryInfos)
                {

                    _categoryLevelDic[info.CatCode] = new CommonTuple<string, ProdCategoryInfo>(info.CategoryName, info);
                    if (info.Children != null)
                    {
                        // Null children are filtered out so the tree and the loops below see only
                        // real nodes. Only three levels are indexed: a fourth-level node is never
                        // added, so GetSelectedInfos, Cancel and ProdCatgoryChecked never see or
                        // clear it.
                        info.Children = info.Children.Where(x => x != null).ToList().ToObservableCollection();

                        foreach (var childInfo in info.Children)
                        {
                            if (childInfo != null)
                            {
                                _categoryLevelDic[childInfo.CatCode] = new CommonTuple<string, ProdCategoryInfo>(childInfo.CategoryName, childInfo);
                                if (childInfo.Children != null)
                                {
                                    childInfo.Children = childInfo.Children.Where(x => x != null).ToList().ToObservableCollection();
                                    foreach (var grandsonInfo in childInfo.Children)
                                    {
                                        if (grandsonInfo != null)
                                        {
                                            _categoryLevelDic[grandsonInfo.CatCode] = new CommonTuple<string, ProdCategoryInfo>(grandsonInfo.CategoryName, grandsonInfo);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }, null);


        }
        public override IList<ProdCategoryInfo> GetSelectedInfos()
        {
            // Returns every selected indexed node in any order. After ProdCatgoryChecked this is
            // at most the one checked node.
            return _categoryLevelDic.Where(x => x.Value.Second.IsSelected).Select(x => x.Value.Second).ToList();
        }

        public void PConfirmSelected()
        {
            // Same query as GetSelectedInfos; the selected nodes themselves are passed on, not
            // their ids.
            var ids = _categoryLevelDic.Where(x => x.Value.Second.IsSelected).Select(x => x.Value.Second).ToList();
           
            var pchosenViewModel = ClassFactory.GetInstance<IProdCategorysWindowViewModel>();
            pchosenViewModel.SelectCategory(ids);
        }

        public void NewProdCategory()
        {
            var pchosenViewModel = ClassFactory.GetInstance<IProdCategorysWindowViewModel>();
            pchosenViewModel.ShowNewProdCategorysWindow();
        }
        public override void Cancel()
        {
            // The lookup may still be null if Cancel runs before the category request has
            // returned.
            if (_categoryLevelDic != null)
            {
                foreach (var info in _categoryLevelDic)
                {
                    info.Value.Second.IsSelected = false;
                }
            }
            var pchosenViewModel = ClassFactory.GetInstance<IProdCategorysWindowViewModel>();
            pchosenViewModel.CancelCategory();
        }
        public void ProdCatgoryChecked(ProdCategoryInfo info)
        {
            if (_categoryLevelDic != null)
            {
                foreach (var dicinfo in _categoryLevelDic)
                {
                    // Reference comparison: every indexed node except the one just checked is
                    // deselected, which keeps the selection single.
                    if (dicinfo.Value.Second != info)
                    {
                        dicinfo.Value.Second.IsSelected = false;
                    }
                }
            }
            SelectedProdCatText = info.CategoryFullName;
            info.IsSelected = true;
            // CanPConfirmSelected is a plain auto-property, so the confirm action is enabled by
            // notifying manually after the first check.
            CanPConfirmSelected = true;
            NotifyOfPropertyChange(()=>CanPConfirmSelected);
        }
    }
}
