/*
 * Loads a query result into a collection view for a read-only list, with optional sorting and
 * filtering. It then passes the chosen entry to a selection callback set at initialization. Each
 * InitInfoCollectionView overload runs the query, wraps a plain list in an ObservableCollection,
 * builds the default view, applies sorting, and moves the current position to the first item.
 * ConfirmSelected and DoubleConfirmSelected both end in SelectedAction. RefreshData runs a pending
 * AfterInitAction once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Core.ViewModelComponent.ViewModels {
    public abstract class ReadOnlyListManagerViewModel<T> : ListManagerViewModel<T>,
        IReadOnlyListManagerViewModel<T>
        where T : NotifyEntity {
        public const int Plus = 100;

        #region Constructors
        public ObservableCollection<T> SelectedInfos { get; set; }
        #endregion

        #region Properties
        #region InfosCount
        /// <summary>
        /// A value that is set is returned by the next read only, and then it is dropped. For
        /// example, after setting 500 the first read returns 500 and later reads return the count
        /// of Infos, or 0 when Infos is null.
        /// </summary>
        public virtual long? InfosCount {
            set {
                _countForInitAsync = value;
                NotifyOfPropertyChange(() => InfosCount);
            }
            get {
                if (_countForInitAsync.HasValue) {
                    var result = _countForInitAsync;
                    _countForInitAsync = null;
                    return result;
                } else {
                    return Infos != null ? Infos.Count : 0;
                }
            }
        }
        #endregion
        #region CanConfirmSelected
        public bool CanConfirmSelected {
            get { return _canConfirmSelected; }
            set {
                _canConfirmSelected = value; NotifyOfPropertyChange(() => CanConfirmSelected);
            }
        }
        #endregion
        #endregion
        #region Field
        private bool _isRefreshAutoCompleteItems = false;
        private bool _canConfirmSelected = false;
        #endregion
        #region FilterMember
        /// <summary>
        /// Keeps the filter given to the filtering overload of InitInfoCollectionView.
        /// </summary>
        protected Func<object, bool> _funcInfoCollectionFilterMember;
        private long? _countForInitAsync;
        #endregion
        #region SelectedAction
        /// <summary>
        /// Receives the current entry, or for multi-selection the selected list. It is replaced
        /// only when an Init overload is given a non-null callback.
        /// </summary>
        protected Action<object> SelectedAction;
        #endregion

        #region InitAction

        public Func<IList<T>, Func<IList<T>>> QueryInfosAction;

        public Action AfterInitAction;
        #endregion

        #region TopPanelUpdates

        public string SortColumn = string.Empty;

        #endregion

        #region Constructor

        protected ReadOnlyListManagerViewModel() {
            SelectedInfos = new ObservableCollection<T>();

            // Confirmation is enabled from the start.
            CanConfirmSelected = true;
        }
        #endregion
        #region Methods
        #region Init

        /// <summary>
        /// Clears any existing filter and adds at most one sort. An empty sort name adds none. A
        /// null query returns before anything changes except the callback.
        /// </summary>
        public virtual void InitInfoCollectionView(Func<IList<T>> queryInfosAction,
            string infosSortDesc, ListSortDirection sortDirection = ListSortDirection.Descending, Action<object> selectedAction = null) {
            if (selectedAction != null)
                this.SelectedAction = selectedAction;

            if (queryInfosAction == null)
                return;
            var infos = queryInfosAction();

            //initializes the collection view.
            InfoCollectionView = CollectionViewSource.GetDefaultView(infos == null || infos is ObservableCollection<T> ? (object)infos : new ObservableCollection<T>(infos));
            this.InfoCollectionView.Filter = null;
            if (infosSortDesc.IsNotNullOrEmpty()) {
                InfoCollectionView.SortDescriptions.Add(new SortDescription(infosSortDesc, sortDirection));
            }

            if (Infos.Any()) {
                // Clears IsSelected on the previous current item before moving to the first, so at
                // most that old highlight is removed.
                InfoCollectionView.CurrentItem.SaftyInvoke((T e) => e.IsSelected = false);
                InfoCollectionView.MoveCurrentToFirst();

                InfoCollectionView.Refresh();
            }
        }

        public virtual void InitInfoCollectionView(Func<IList<T>> queryInfosAction,
            Func<object, bool> func, Action<object> selectedAction = null, params Tuple<string, ListSortDirection>[] infosSortDescs) {
            if (selectedAction != null)
                this.SelectedAction = selectedAction;

            if (queryInfosAction == null)
                return;

            //get the data
            var infos = queryInfosAction();

            // Stores the filter before the view is rebuilt, and InfoCollectionViewFilter then
            // applies it to the new view.
            _funcInfoCollectionFilterMember = func;
            //initializes the collection view.
            InfoCollectionView = CollectionViewSource.GetDefaultView(infos == null || infos is ObservableCollection<T> ? (object)infos : new ObservableCollection<T>(infos));

            InfoCollectionViewFilter(func);

            if (infosSortDescs != null) {
                foreach (var member in infosSortDescs) {
                    InfoCollectionView.SortDescriptions.Add(new SortDescription(member.Item1, member.Item2));
                }
            }

            if (Infos.Any()) {
                InfoCollectionView.CurrentItem.SaftyInvoke((T e) => e.IsSelected = false);
                InfoCollectionView.MoveCurrentToFirst();
                InfoCollectionView.Refresh();
            }
        }

        public virtual void InitInfoCollectionView(Func<IList<T>> queryInfosAction,
            Action<object> selectedAction = null, params Tuple<string, ListSortDirection>[] infosSortDescs) {
            if (selectedAction != null)
                this.SelectedAction = selectedAction;

            if (queryInfosAction == null)
                return;
            //get the data
            var infos = queryInfosAction();

            //initializes the collection view.
            InfoCollectionView = CollectionViewSource.GetDefaultView(infos == null || infos is ObservableCollection<T> ? (object)infos : new ObservableCollection<T>(infos));
            // Stops when no view could be made, for example when the query returned null.
            if (InfoCollectionView == null)
                return;

            if (infosSortDescs != null) {
                foreach (var member in infosSortDescs) {
                    InfoCollectionView.SortDescriptions.Add(new SortDescription(member.Item1, member.Item2));
                }
            }

            if (Infos.Any()) {
                InfoCollectionView.CurrentItem.SaftyInvoke((T e) => e.IsSelected = false);
                InfoCollectionView.MoveCurrentToFirst();
                InfoCollectionView.Refresh();
            }
        }
        #endregion

        #region Imp

        /// <summary>
        /// 双击列表中的项目时执行
        /// </summary>
        public virtual void DoubleConfirmSelected() {
            // Calls ConfirmSelected, so an override such as multi-selection also decides what a
            // double-click confirms.
            this.ConfirmSelected();
        }

        /// <summary>
        /// 选中成员后执行的方法，传出ID到指定位置
        /// </summary>
        public virtual void ConfirmSelected() {
            //执行选择操作方法
            this.SelectedAction(GetCurrentInfo());
        }

        /// <summary>
        /// Returns a new list, so later changes to SelectedInfos do not reach the caller's copy.
        /// </summary>
        public virtual IList<T> GetSelectedInfos() {
            return SelectedInfos.ToList();
        }

        public override void FilterInfos(KeyEventArgs e = null) {
            base.FilterInfos(e);
        }

        /// <summary>
        /// Clears IsSelected on every entry before changing the filter. A null func removes
        /// filtering, and any other func decides per item. The view then moves to the first
        /// remaining item and refreshes.
        /// </summary>
        public override void InfoCollectionViewFilter(Func<object, bool> func) {
            if (InfoCollectionView == null)
                return;
            foreach (var e in Infos) {
                e.IsSelected = false;
            }

            if (func == null) {
                InfoCollectionView.Filter = null;
            } else {
                InfoCollectionView.Filter = new Predicate<object>((object p) => {
                    return func.Invoke(p);
                });
            }

            InfoCollectionView.MoveCurrentToFirst();
            InfoCollectionView.Refresh();
        }

        /// <summary>
        /// 保存选择的产品工号
        /// </summary>
        public List<long> SelectedProdNos { get; set; }



        #endregion

        /// <summary>
        /// Clears the search text, then runs AfterInitAction once and drops it, so a second refresh
        /// does not repeat it.
        /// </summary>
        public override void RefreshData() {
            SearchString = String.Empty;

            if (AfterInitAction != null) {
                AfterInitAction();
                AfterInitAction = null;
            }
        }
        #endregion
    }
}
