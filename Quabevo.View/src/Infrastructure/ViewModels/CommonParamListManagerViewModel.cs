/*
 * Lists unit records fetched from the server and opens the detail dialog to create, edit or delete
 * them. LoadData requests the list, wraps the response's Infos in an observable collection and
 * resets the selection to the root "AllManager" node. Two filters act on that collection: a name
 * search in FilterInfos and a tree selection by CommonParamType. The _isFilterInfos flag
 * coordinates them so that resetting the tree during a search does not replace the search filter.
 * After a create, edit or delete succeeds, the list is reloaded and UpdateModuleListAction, if
 * set, is invoked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Infrastructure;

namespace Quabevo.View.Infrastructure.ViewModels
{
    internal class CommonParamListManagerViewModel : ListManagerViewModel<CommonParam>, ICommonParamListManagerViewModel
    {
        #region Fields

        /// <summary>
        /// Tree node under the mouse at the last right-button release; NewByRightButtonUp reads it.
        /// </summary>
        private TreeViewItem _commonTypeItemOfRightButtonUp;

        #endregion

        #region Properties

        /// <summary>
        /// True only while FilterInfos runs. FilterInfosByCommonParamType ignores tree selection
        /// changes during that time.
        /// </summary>
        private bool _isFilterInfos;
        private bool _isSelectedRoot;
        private string _selectMarkName;
        private CommonParamType? _selectedCommonParamType;
        /// <summary>
        /// Set inside the request lambda in LoadData and read by its success callback; LoadData
        /// clears it before each request.
        /// </summary>
        private QuabevoUnitListResponse _quabevoListResponse;

        public CommonParamType? SelectedCommonParamType
        {
            get { return _selectedCommonParamType; }
            set
            {
                _selectedCommonParamType = value;
                NotifyOfPropertyChange(() => SelectedCommonParamType);
            }
        }

        /// <summary>
        /// 指示是否所选择的是最上层
        /// </summary>
        public bool IsSelectedRoot
        {
            get { return _isSelectedRoot; }
            set
            {
                _isSelectedRoot = value;
                NotifyOfPropertyChange(() => IsSelectedRoot);
                // Selecting the root clears the chosen type, so New then passes null as the type.
                if (value)
                {
                    SelectedCommonParamType = null;
                }
            }
        }

        /// <summary>
        /// 指示所选择的项
        /// </summary>
        public string SelectMarkName
        {
            get { return _selectMarkName; }
            set
            {
                _selectMarkName = value;
                NotifyOfPropertyChange(() => SelectMarkName);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// DisplayName属性重写值。
        /// </summary>
        public override string DisplayName
        {
            // The title is always the localized "Unit" text; a value given to the setter goes to
            // the base but is not returned here.
            get { return GetLanguageValue("Unit"); }
            set { base.DisplayName = value; }
        }

        /// <summary>
        /// 当子窗口关闭时，执行的托付。
        /// </summary>
        public Action UpdateModuleListAction { get; set; }
        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();

            LoadData();
        }

        public void LoadData()
        {
            _quabevoListResponse = null;
            this.QuabevoRequest(() =>
            {
                _quabevoListResponse = QuabevoUnitRequestInfo.GetList();
                return _quabevoListResponse;
            }, _ =>
            {
                // The fetched list replaces the collection view. The root is then selected, which
                // also clears SelectedCommonParamType, and marked as "AllManager".
                InitInfoCollectionView(new System.Collections.ObjectModel.ObservableCollection<CommonParam>(_quabevoListResponse.Infos));//设置InfoCollectionView
                IsSelectedRoot = true;
                SelectMarkName = "AllManager";
            });
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Because && binds tighter than ||, this returns when a key other than Enter was
            // pressed or when no collection view exists yet; a call without an event always
            // filters. For example, typing "k" returns, while pressing Enter or calling
            // FilterInfos() directly filters.
            if (e != null && e.Key != Key.Return || InfoCollectionView == null) return;

            // Selecting the root below can fire the tree's selection handler; the flag makes that
            // handler skip its type filter so the name filter applied here stays.
            _isFilterInfos = true;
            IsSelectedRoot = true;
            if (string.IsNullOrEmpty(SearchString))
            {
                // An empty search shows every record.
                InfoCollectionViewFilter(p => true);
            }
            else
            {
                // Otherwise only records whose ParamName passes CompareContains against the search
                // text remain.
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, CommonParam>(info => info.ParamName.CompareContains(SearchString)));
            }
            base.FilterInfos(e);

            _isFilterInfos = false;
            SelectMarkName = "AllManager";
        }

        public override void New()
        {
            // The type chosen in the tree is passed along, or null when the root is selected.
            NewInfo(SelectedCommonParamType, true);
        }

        public override void Modify()
        {
            var currentInfo = GetCurrentInfo();
            // With nothing selected there is nothing to edit.
            if (currentInfo == null) return;

            var detail = ClassFactory.GetInstance<ICommonParamDetailViewModel>();
            // The callback captures the selected list instance, while the dialog edits a copy of
            // it.
            detail.LoadModify(currentInfo, x => { ModifyCompleted(currentInfo, x); });
            ActivateItem(detail);

            // The dialog is shown modally over the list.
            _childView.WindowState = ChildViewState.Modal;
        }

        public override void Delete()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;

            var result = MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?", MessageDialogButton.YesNo);
            // Only an explicit No cancels; any other result goes ahead with the delete.
            if (result == MessageDialogResult.No) return;

            // The server deletes by Id. The list reloads only if this view is still active, but
            // the success message and UpdateModuleListAction run either way.
            this.QuabevoRequest(() => QuabevoUnitRequestInfo.Delete(currentInfo.Id), _ =>
            {
                if (SelfView.IsActive)
                    LoadData();

                InitSearchDropDownInfo(currentInfo);

                MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                if (UpdateModuleListAction != null)
                    UpdateModuleListAction();
            });
        }

        private void NewInfo(CommonParamType? commonParamType, bool isDisplayCommonParamType)
        {
            var detail = ClassFactory.GetInstance<ICommonParamDetailViewModel>();

            // NewCompleted becomes the dialog's close callback.
            detail.LoadNew(NewCompleted);
            ActivateItem(detail);

            _childView.WindowState = ChildViewState.Modal;
        }

        private void NewCompleted(object x)
        {
            // The child view is closed first in every case. A result that is not a CommonParam
            // counts as a cancel and stops here, with no reload or message.
            CloseChildView();
            var info = x as CommonParam;
            if (info == null) return;

            MessagePopUpPanel.Show("AddedSuccessfully");
            LoadData();

            if (UpdateModuleListAction != null)
                UpdateModuleListAction();
        }

        private void ModifyCompleted(CommonParam currentInfo, object modifiedInfo)
        {
            CloseChildView();
            // A null result means the edit was cancelled, so the list is left as it is.
            if (modifiedInfo == null)
                return;

            MessagePopUpPanel.Show("Message_ModifySuccessfully");
            LoadData();

            if (UpdateModuleListAction != null)
                UpdateModuleListAction();
        }

        private void InitSearchDropDownInfo(CommonParam currentInfo)
        {
        }

        /// <summary>
        /// 根据所选类别筛选；根节点（AllManager）显示全部
        /// </summary>
        public void CommonParamTypeSelected(RoutedPropertyChangedEventArgs<object> e)
        {
            var commonParamTypeItem = e.NewValue as TreeViewItemEx;
            if (commonParamTypeItem == null) return;

            // The node's SelectMark text is parsed into a nullable CommonParamType, which then
            // drives the filter.
            FilterInfosByCommonParamType(EnumParser.ParseWithNullable<CommonParamType>(commonParamTypeItem.SelectMark));
        }

        private void FilterInfosByCommonParamType(CommonParamType? commonParamType)
        {
            // While a name search runs, the tree selection it resets leaves its filter in place.
            if (_isFilterInfos) return;

            SelectedCommonParamType = commonParamType;
            // The predicate reads SelectedCommonParamType each time it runs and keeps records
            // whose ParamType passes CompareContains against that value's text.
            InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, CommonParam>(info => info.ParamType.CompareContains(SelectedCommonParamType.ToString())));
            SelectMarkName = commonParamType == null ? "AllManager" : commonParamType.ToString();
        }

        /// <summary>
        /// 业务类型列表右键弹出时，触发此方法，记录弹出时的节点，以便点开新建时可以知道对应的当前值
        /// </summary>
        /// <param name="e"></param>
        public void GetCommonParamTypeWhenRightButtonUp(MouseButtonEventArgs e)
        {
            var source = e.OriginalSource as FrameworkElement;
            // Walks up from the clicked element to the enclosing TreeViewItem, so a click on a
            // node's text or icon still finds the node.
            _commonTypeItemOfRightButtonUp = source.FindAncestor<TreeViewItem>();

        }

        public void NewByRightButtonUp()
        {
            // With no node recorded, there is no type to create under.
            if (_commonTypeItemOfRightButtonUp == null) return;
            // Expects the node header to be an EnumModel wrapping a CommonParamType.
            NewInfo((CommonParamType)(_commonTypeItemOfRightButtonUp.Header as EnumModel).Enum, false);
        }
    }
}
