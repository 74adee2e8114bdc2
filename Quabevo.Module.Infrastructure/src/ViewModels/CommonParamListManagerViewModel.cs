/*
 * Backs a screen that lists all CommonParam records, narrows them either by a parameter type
 * chosen in a tree or by a name search, and edits records through a detail view model shown in a
 * child window. OnInitialize loads every record from the repository into a sorted collection view.
 * New, Modify and Delete then save through the repository and patch that view in place instead of
 * reloading it. The child window arrives through ChildViewLoaded and must be set before New,
 * Modify or CloseChildView run. A right-click first stores the tree item under the pointer, and
 * the context commands that follow act on that stored item.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Interface.Infrastructure.Views;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Module.Infrastructure.Views;
using Quabevo.Core.WPF.Common.Exceptions;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Core.Container;
using Quabevo.Core.WPF.Common.Extensions;
using System.ComponentModel;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Module.Infrastructure.ViewModels
{
    /// <summary>
    /// 通用下拉选项管理ViewModel
    /// </summary>
    internal class CommonParamListManagerViewModel : ListManagerViewModel<CommonParam>, ICommonParamListManagerViewModel
    {
        /// <summary>
        /// Set only by ChildViewLoaded; every method that shows or hides the detail window
        /// dereferences it.
        /// </summary>
        private ChildWindow _childView;

        /// <summary>
        /// Type the list is narrowed to, or null for no type filter; New also uses it as the
        /// default type of a new record.
        /// </summary>
        private CommonParamType? _selectedCommonParamType;
        /// <summary>
        /// Tree item captured on right mouse button up, read later by the context commands.
        /// </summary>
        private TreeViewItem _commonTypeItemOfRightButtonUp;
        private bool _isSelectedRoot;//是否选中根节点
        /// <summary>
        /// True only while FilterInfos runs; FilterInfosByCommonParamType returns at once while it
        /// is set, so a type change cannot replace the name filter being applied.
        /// </summary>
        private bool _isFilterInfos;

        /// <summary>
        /// FilterInfos and OnInitialize set this to true to point at the root node, which stands
        /// for all types.
        /// </summary>
        public bool IsSelectedRoot
        {
            get { return _isSelectedRoot; }
            set { _isSelectedRoot = value; }
        }

        public override string DisplayName
        {
            // Always the fixed title; a value given to the setter goes to the base and is not read
            // back here.
            get { return "下拉选项管理"; }
            set { base.DisplayName = value; }
        }

        private string _selectMarkName;
        /// <summary>
        /// "AllManager" when no type filter is active, otherwise the enum name of the selected
        /// type.
        /// </summary>
        public string SelectMarkName
        {
            get { return _selectMarkName; }
            set { _selectMarkName = value; }
        }

        public CommonParamListManagerViewModel(ICommonParamRepository repository)
        {
            // Stored in the base class field that all loading and saving below goes through.
            _repository = repository;
        }

        #region OnInitialize

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Loads every record once, sorted by ParamOrder and then OrderNo, both ascending: two
            // records with ParamOrder 1 appear in OrderNo order.
            InitInfoCollectionView(() => _repository.GetAll<CommonParam>(), (Action<object>)null,
                new Tuple<String, ListSortDirection>("ParamOrder", ListSortDirection.Ascending),
                new Tuple<String, ListSortDirection>("OrderNo", ListSortDirection.Ascending));
            // Starts with the root selected and no type filter.
            IsSelectedRoot = true;
            SelectMarkName = "AllManager";
        }

        #endregion

        #region CURD

        public override void Read()
        {

        }

        public override void Modify()
        {
            var info = GetCurrentInfo();
            if (info == null)
                return;
            // Comparison is by exact runtime type, so a type matching no branch still gets the
            // detail window shown, with nothing loaded into it.
            var t = info.GetType();
            var detail = IocApp.Get<ICommonParamDetailViewModel>();
            if (t == typeof(UnitParam))
            {
                detail.LoadModify<UnitParam>(info, u => ModifyCompleted(info, u));
            }
            else if (t == typeof(PaymentModeParam))
            {
                detail.LoadModify<PaymentModeParam>(info, m => ModifyCompleted(info, m));
            }
            else if (t == typeof(DeliveryModeParam))
            {
                detail.LoadModify<DeliveryModeParam>(info, m => ModifyCompleted(info, m));
            }
            else if (t == typeof(PaymentConventionParam))
            {
                detail.LoadModify<PaymentConventionParam>(info, m => ModifyCompleted(info, m));
            }
            else if (t == typeof(InvoiceTypeParam))
            {
                detail.LoadModify<InvoiceTypeParam>(info, m => ModifyCompleted(info, m));
            }
            else if (t == typeof(ReturnedReasonParam))
            {
                detail.LoadModify<ReturnedReasonParam>(info, m => ModifyCompleted(info, m));
            }
            else if (t == typeof(ReturnedModeParam))
            {
                detail.LoadModify<ReturnedModeParam>(info, m => ModifyCompleted(info, m));
            }
            else if (t == typeof(DempartmentParam))
            {
                detail.LoadModify<DempartmentParam>(info, m => ModifyCompleted(info, m));
            }
            else if (t == typeof(OutReasonParam))
            {
                detail.LoadModify<OutReasonParam>(info, m => ModifyCompleted(info, m));
            }
            else if (t == typeof(PaymentTypeParam))
            {
                detail.LoadModify<PaymentTypeParam>(info, m => ModifyCompleted(info, m));
            }
            else if (t == typeof(ProjectParam))
            {
                detail.LoadModify<ProjectParam>(info, m => ModifyCompleted(info, m));
            }
            // Runs whichever branch was taken.
            ActivateItem((IScreenViewModel)detail);
            _childView.WindowState = ChildViewState.Visible;
        }

        private void ModifyCompleted(CommonParam currentInfo, object modifiedInfo)
        {
            // Closes first on both outcomes; a cancel arrives as null and changes nothing.
            CloseChildView();
            if (modifiedInfo != null)
            {
                // Merge returns the repository's instance, which replaces the old entry in the
                // list rather than updating it.
                var info = _repository.Merge(modifiedInfo) as CommonParam;
                RemoveInfo(currentInfo);
                AddInfo(info);
                _infoCollectionView.Refresh();
                MessagePopUpPanel.Show("Message_ModifySuccessfully");
            }
        }

        public override void New()
        {
            // Defaults the new record to the selected type, which may be null, and keeps the type
            // selector visible.
            NewInfo(_selectedCommonParamType, true);
        }

        /// <summary>
        /// The right-click path passes a fixed type with isDisplayCommonParamType false; New passes
        /// true.
        /// </summary>
        private void NewInfo(CommonParamType? commonParamType, bool isDisplayCommonParamType)
        {
            var detail = IocApp.Get<ICommonParamDetailViewModel>();
            detail.LoadListNew<CommonParam>(x =>
            {
                CloseChildView();
                if (x == null)
                    return;
                // The detail result is turned into the repository's CommonParam instance before it
                // is added.
                CommonParam info = _repository.GetMirror<CommonParam>(x);
                AddInfo(info);
                _infoCollectionView.Refresh();
                // Parses the record's ParamType text back into the enum and filters to it, so the
                // new record is visible before MoveCurrentTo selects it; a new UnitParam record
                // leaves the list showing UnitParam only.
                FilterInfosByCommonParamType((CommonParamType?)Enum.Parse(typeof(CommonParamType), info.ParamType.ToString()));
                _infoCollectionView.MoveCurrentTo(info);
                MessagePopUpPanel.Show("已成功新增。");
            }, commonParamType, isDisplayCommonParamType);
            ActivateItem((IScreenViewModel)detail);
            _childView.WindowState = ChildViewState.Visible;
        }

        public override void Delete()
        {
            //获取当前选中的实体信息
            var info = GetCurrentInfo();
            if (info == null)
                return;
            //询问用户是否删除
            if (MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?", MessageDialogButton.YesNo) == MessageDialogResult.No)
                return;
            //逻辑删除
            info.IsDeleted = true;
            // Logical delete: the record is flagged and saved, then only dropped from the
            // in-memory list.
            _repository.Save(info, true);
            RemoveInfo(info);
            _infoCollectionView.Refresh();
            NotifyAll();
            MessagePopUpPanel.Show("Message_DeletedSuccessfully");
        }

        #endregion

        #region CommonParamType Selection

        public void CommonParamTypeSelected(RoutedPropertyChangedEventArgs<object> e)
        {
            CommonParamType? selectedCommonParamType = null;
            // A null event, a value that is not a tree item, or a SelectMark not listed below
            // leaves the type null, which clears the type filter.
            if (e != null && e.NewValue != null && e.NewValue is TreeViewItem)
            {
                // Each SelectMark string must equal the enum member name to be recognised.
                switch ((e.NewValue as TreeViewItemEx).SelectMark)
                {
                    case "UnitParam":
                        selectedCommonParamType = CommonParamType.UnitParam;
                        break;
                    case "PaymentModeParam":
                        selectedCommonParamType = CommonParamType.PaymentModeParam;
                        break;
                    case "DeliveryModeParam":
                        selectedCommonParamType = CommonParamType.DeliveryModeParam;
                        break;
                    case "PaymentConventionParam":
                        selectedCommonParamType = CommonParamType.PaymentConventionParam;
                        break;
                    case "InvoiceTypeParam":
                        selectedCommonParamType = CommonParamType.InvoiceTypeParam;
                        break;
                    case "ReturnedReasonParam":
                        selectedCommonParamType = CommonParamType.ReturnedReasonParam;
                        break;
                    case "ReturnedModeParam":
                        selectedCommonParamType = CommonParamType.ReturnedModeParam;
                        break;
                    case "DempartmentParam":
                        selectedCommonParamType = CommonParamType.DempartmentParam;
                        break;
                    case "OutReasonParam":
                        selectedCommonParamType = CommonParamType.OutReasonParam;
                        break;
                    case "PaymentTypeParam":
                        selectedCommonParamType = CommonParamType.PaymentTypeParam;
                        break;
                    case "ProjectParam":
                        selectedCommonParamType = CommonParamType.ProjectParam;
                        break;
                    default:
                        break;
                }
            }

            // Both branches end in the same call; null means show all types.
            if (selectedCommonParamType == null)
            {
                FilterInfosByCommonParamType(null);
                return;
            }
            FilterInfosByCommonParamType(selectedCommonParamType);
        }

        private void FilterInfosByCommonParamType(CommonParamType? commonParamType)
        {
            if (_isFilterInfos)
                return;
            _selectedCommonParamType = commonParamType;
            // The predicate reads the field rather than the parameter, so it follows whatever type
            // is stored when the view re-evaluates the filter.
            InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, CommonParam>(info => info.ParamType.CompareContains(_selectedCommonParamType.ToString())));
            // Clears the name search, so the type filter and name filter never combine.
            SearchString = string.Empty;
            // Keeps SelectMarkName in step with the filter just applied.
            SelectMarkName = commonParamType == null ? "AllManager" : commonParamType.ToString();
        }

        public void GetCommonParamTypeWhenRightButtonUp(MouseButtonEventArgs e)
        {
            // Only remembers the item; nothing is filtered until a context command runs.
            var src = e.OriginalSource as FrameworkElement;
            _commonTypeItemOfRightButtonUp = src.FindAncestor<TreeViewItem>();
        }

        public void CommonParamTypeSelectedByRightButtonUp()
        {
            // No stored item, or one without a header, shows all types.
            if (_commonTypeItemOfRightButtonUp == null || _commonTypeItemOfRightButtonUp.Header == null)
            {
                FilterInfosByCommonParamType(null);
            }
            else
            {
                // A header that is not an EnumModel, such as the root, makes enumModel null, and
                // the type filter is then cleared.
                var enumModel = _commonTypeItemOfRightButtonUp.Header as EnumModel;
                FilterInfosByCommonParamType(enumModel == null ? (CommonParamType?)null : (CommonParamType)enumModel.Enum);
            }

            // Moves the tree selection to the right-clicked item so the highlight matches the new
            // filter.
            if (_commonTypeItemOfRightButtonUp != null)
                _commonTypeItemOfRightButtonUp.IsSelected = true;
        }

        public void NewByRightButtonUp()
        {
            if (_commonTypeItemOfRightButtonUp == null)
                return;
            var enumModel = _commonTypeItemOfRightButtonUp.Header as EnumModel;
            // Creates a record of the right-clicked type with the type selector hidden.
            NewInfo((CommonParamType)enumModel.Enum, false);
        }

        #endregion

        #region FilterInfos

        /// <summary>
        /// 数据筛选
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // With a key event only Enter filters; called without one, it always filters.
            if (e != null && e.Key != Key.Return)
                return;
            if (InfoCollectionView == null)
                return;
            // The flag covers every step up to base.FilterInfos, so any type selection raised
            // meanwhile is ignored.
            _isFilterInfos = true;
            IsSelectedRoot = true;
            if (string.IsNullOrEmpty(SearchString))
            {
                // An empty search shows every record of every type.
                InfoCollectionViewFilter(p => true);
            }
            else
            {
                // Matches on ParamName across all types, ignoring the tree's type selection.
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, CommonParam>(info => info.ParamName.CompareContains(SearchString)));
            }
            base.FilterInfos(e);
            _isFilterInfos = false;
            // The search result spans all types, so the mark returns to the root value.
            SelectMarkName = "AllManager";
        }

        #endregion

        #region ChildView

        /// <summary>
        /// 当ChildView加载完成时
        /// </summary>
        /// <param name="childWindow"></param>
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            // Must run before New, Modify or CloseChildView, which use this window.
            _childView = childWindow;
        }

        /// <summary>
        /// 关闭ChildView
        /// </summary>
        public virtual void CloseChildView()
        {
            // Hides rather than closes, so the same window is reused for the next detail view.
            _childView.WindowState = ChildViewState.Hidden;
        }

        #endregion
    }
}
