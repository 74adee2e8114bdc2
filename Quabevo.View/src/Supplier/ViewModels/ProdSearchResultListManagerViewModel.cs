/*
 * Shows server-side paged results of a product search filtered by a text key. FilterProds and
 * ReLoadData start again from page 1 and recompute the page count, while the paging handlers move
 * CurrentPage and reload that page with the same key. Each load stores the response in a field
 * inside the request call and reads it back in the completion callback, so the two share that
 * state.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.View.Interface.Product;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.View.Supplier.ViewModels
{
    /// <summary>
    /// 产品查询结果视图
    /// </summary>
    class ProdSearchResultListManagerViewModel : ListManagerViewModel<ProdInfo>, IProdSearchResultListManagerViewModel
    {
        /// <summary>
        /// Kept between loads so paging and retries reuse the last search text.
        /// </summary>
        private string _filterKey;
        private int _pageCount;
        private int _currentPage;
        private QuabevoProductListResponse _quabevoListResponse;
        public override string DisplayName
        {
            get { return ScreenViewModel.GetLanguageValue("SearchResult"); }
        }

        /// <summary>
        /// 查询条件改变
        /// </summary>
        /// <param name="strFilter"></param>
        public void FilterProds(string strFilter)
        {
            _filterKey = strFilter;
            InitData();
        }

        public int PageCount
        {
            get { return _pageCount; }
            set 
            { 
                _pageCount = value;
                NotifyOfPropertyChange(() => PageCount);
            }
        }

        public int CurrentPage
        {
            get { return _currentPage; }
            set 
            { 
                _currentPage = value;
                NotifyOfPropertyChange(() => CurrentPage);
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            LoadData(1, true);
        }

        /// <summary>
        /// 加载数据到页面
        /// </summary>
        /// <param name="page">要显示的页</param>
        /// <param name="isResetPage">是否需要同时重新计算页数</param>
        public void LoadData(int page, bool isResetPage = false)
        {           
            // Before the screen is initialised, calls are ignored and CurrentPage stays unchanged.
            if(!IsInitialized)
                return;

            // RetryLoadData reloads from this value, so a retry asks for the same page again.
            CurrentPage = page;
            this.QuabevoRequest(() =>
            {
                _quabevoListResponse = QuabevoProductRequestInfo.GetList(page, QuabevoResponseInfoBase.CountOfPrePage, null, null, _filterKey);
                return _quabevoListResponse;
            },
                             _ =>
                             {
                                 IsNetError = false;
                                 InitInfoCollectionView(new ObservableCollection<ProdInfo>(_quabevoListResponse.Infos), new Tuple<string, ListSortDirection>[0]);
                                 // The page count is recomputed only on a fresh search or while it
                                 // is still 0, so moving between pages keeps the count from the
                                 // first load.
                                 if(isResetPage || _pageCount == 0)
                                     PageCount = _quabevoListResponse.Count / QuabevoResponseInfoBase.CountOfPrePage + (_quabevoListResponse.Count % QuabevoResponseInfoBase.CountOfPrePage > 0 ? 1 : 0);
                                 this.LoadDataCompleted();
                             });
        }

        public override void RetryLoadData()
        {
            // Reloads the same page without recomputing the page count.
            LoadData(_currentPage);
        }

        public override void ReLoadData()
        {
            LoadData(1, true);
        }

        /// <summary>
        /// 到第一页
        /// </summary>
        public void FirstPageHandle()
        {
            if(CurrentPage == 1)
                return;

            // The setter writes _currentPage, so the load below asks for the new page.
            CurrentPage = 1;
            LoadData(_currentPage);
        }

        /// <summary>
        /// 到前一页
        /// </summary>
        public void PreviousPageHandle()
        {
            if(_currentPage <= 1)
                return;

            CurrentPage -= 1;
            LoadData(_currentPage);
        }

        /// <summary>
        /// 到下一页
        /// </summary>
        public void NextPageHandle()
        {
            // With PageCount 0, as when a search has no results, this handler never moves to
            // another page.
            if(_currentPage >= _pageCount)
                return;

            CurrentPage += 1;
            LoadData(_currentPage);
        }

        /// <summary>
        /// 到最后一页
        /// </summary>
        public void LastPageHandle()
        {
            // Compares with the last computed PageCount, which is not refreshed here.
            if(CurrentPage == PageCount)
                return;

            CurrentPage = PageCount;
            LoadData(_currentPage);
        }
    }
}
