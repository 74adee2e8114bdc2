/*
 * Manages a container screen that shows a main item in its first slot and a slide-in selection
 * panel in its second slot. Activating an item in the first slot updates the tree's ActiveStatus
 * and the SelectMarkName filter key from the kind of item shown. Activating the second slot opens
 * the panel by raising a Click on the view's toggle button, and deactivating any item closes it.
 * CollapseBtnClick decides whether a click closes a nested item, expands the panel or collapses
 * it, asking the user first when a detail has unsaved changes. Loading runs work through WpfTask
 * while publishing IsLoading and LoadingMsg for the view.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Special.Theme.Views;
using System.ComponentModel;

namespace Quabevo.Core.ViewModelComponent.ViewModels {
    public abstract class ContainerManagerViewModel : AllActiveScreenViewModel, IContainerManagerViewModel, ILoading {

        private string _selectMarkName;
        
        private TreeViewItemExActiveStatus _activeStatus;

        private bool _isShowNewGuideKnown;

        private string _loadingMsg;

        private bool _isLoading;

        private readonly object _loadingLock = new object();

        #region IManagerViewModel
        /// <summary>
        /// Supplies the list manager whose LeftFilterKey ChangeActiveItem falls back to when a
        /// read-only detail is shown.
        /// </summary>
        public abstract IListManagerViewModel ListManagerViewModel { get; }

        /// <summary>
        /// 返回活动的的视图模型对象
        /// </summary>
        /// <returns></returns>
        public object GetActiveItem() {
            return ActiveItem1;
        }
        #endregion

        #region Property

        /// <summary>
        /// Exposes the first slot under the general ActiveItem name, so reads and writes here go
        /// straight to ActiveItem1.
        /// </summary>
        public IScreenViewModel ActiveItem
        {
            get { return ActiveItem1; }
            set
            {
                ActiveItem1 = value;
            }
        }

        public string SelectMarkName {
            get { return _selectMarkName; }
            set {
                _selectMarkName = value;
                NotifyOfPropertyChange(() => SelectMarkName);
            }
        }

        public TreeViewItemExActiveStatus ActiveStatus {
            get { return _activeStatus; }
            set {
                _activeStatus = value;
                NotifyOfPropertyChange(() => ActiveStatus);
            }
        }

        public bool IsShowNewGuideKnown {
            get { return _isShowNewGuideKnown; }
            set {
                _isShowNewGuideKnown = value;
                NotifyOfPropertyChange(() => IsShowNewGuideKnown);
            }
        }

        #region Loading
        public string LoadingMsg {
            get { return _loadingMsg; }
            set {
                _loadingMsg = value;
                NotifyOfPropertyChange(() => LoadingMsg);
            }
        }

        public bool IsLoading {
            get { return _isLoading; }
            set {
                _isLoading = value; 
                NotifyOfPropertyChange(() => IsLoading);
            }
        }

        /// <summary>
        /// Runs func through WpfTask.FactoryStartNew. The loop spins until no other load holds
        /// IsLoading, and only then claims it, so loads run one after another. An exception goes to
        /// actionNoCompleted on the UI thread. The finally block always clears IsLoading, but
        /// actionCompleted runs only when func returned true, so it never runs after a throw.
        /// </summary>
        public void Loading(string msg, Func<bool> func, Action actionCompleted = null, Action<Exception> actionNoCompleted = null) {
            WpfTask.FactoryStartNew(() => {
                var result = false;
                try {
                    LoadingMsg = msg;
                    NotifyOfPropertyChange(() => LoadingMsg);
                    lock (_loadingLock) {
                        while (IsLoading) {
                        }
                        IsLoading = true;
                    }
                    NotifyOfPropertyChange(() => IsLoading);
                    result = func();
                } catch (Exception exception) {
                    UIThread.Invoke(() => {
                        if (actionNoCompleted != null)
                            actionNoCompleted(exception);
                    });
                } finally {
                    IsLoading = false;
                    NotifyOfPropertyChange(() => IsLoading);
                    if (actionCompleted != null && result)
                        UIThread.Invoke(actionCompleted);
                }
            }, null);
        }
        #endregion

        #endregion

        #region OnActivate
        protected override void OnActivate() {
            base.OnActivate();
            NotifyOfPropertyChange(() => SelectMarkName);
        }
        #endregion

        #region ActivateItem
        /// <summary>
        /// After the base activation, ChangeActiveItem updates the tree status and the filter mark
        /// for the new first-slot item.
        /// </summary>
        public override void ActivateItem(IScreenViewModel item) {
            base.ActivateItem(item);
            ChangeActiveItem(item, false);
        }

        /// <summary>
        /// Gives the item this container as its parent only when it has none, so an existing owner
        /// is kept. Then it opens the panel that slides the item in.
        /// </summary>
        public override void ActivateItem2(IScreenViewModel item) {
            if (item.ContainerViewModel == null)
                item.ContainerViewModel = this;

            base.ActivateItem2(item);
            OpenSelectionContentControl();
        }
        #endregion

        #region MessagePopUpPanel

        public override Quabevo.Core.WPF.Infrastructure.Controls.PopUpPanelControl MessagePopUpPanel {
            get {
                var main = System.Windows.Application.Current.MainWindow.DataContext;
                // Reads a public property named MessagePopUpPanel by reflection from the main
                // window's DataContext. The main window's view model therefore only needs a
                // property with that name, not a shared type. The as cast yields null if the value
                // is not a PopUpPanelControl.
                return main.GetType().GetProperty("MessagePopUpPanel").GetValue(main, System.Reflection.BindingFlags.Public, null, null, null) as Quabevo.Core.WPF.Infrastructure.Controls.PopUpPanelControl;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// 在自己容器内显示子项
        /// </summary>
        /// <param name="screen"></param>
        public virtual void ShowScreenInMe(IScreenViewModel screen) {
            this.ActivateItem(screen);
        }

        /// <summary>
        /// Checks first DetailViewModel in the container for save and opportunity to do something before disposing it
        /// </summary>
        /// <returns></returns>
        public bool CanLeaveWithClose() {
            // Only a detail view model is asked whether it may close. Any other item, including
            // none, lets the container close.
            if (ActiveItem is IDetailViewModel) {
                return ActiveItem.SaftyGetProperty((IDetailViewModel detail) => detail.CanLeaveWithClose());
            }
            return true;
        }

        /// <summary>
        /// 修改激动项展示
        /// </summary>
        /// <param name="newItem"></param>
        /// <param name="closePrevious"></param>
        protected virtual void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious) {
            // List managers and new details mark the tree item Inactive, while other details mark
            // it Active. Other item kinds leave ActiveStatus unchanged.
            if (newItem is IListManagerViewModel) {
                ActiveStatus = TreeViewItemExActiveStatus.Inactive;
            } else if (newItem is IDetailViewModel) {
                if ((newItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New) {
                    ActiveStatus = TreeViewItemExActiveStatus.Inactive;
                } else {
                    ActiveStatus = TreeViewItemExActiveStatus.Active;
                }
            }

            if (newItem is IListManagerViewModel) {
                var item = newItem as IListManagerViewModel;
                // For example, a list manager with an empty LeftFilterKey gets "AllManager"
                // written both to its key and to SelectMarkName, so later read-only details fall
                // back to the same mark.
                if (item.LeftFilterKey.IsNotNullOrEmpty()) {
                    SelectMarkName = item.LeftFilterKey;
                } else {
                    item.LeftFilterKey = SelectMarkName = "AllManager";
                }
            }

            // A new detail shows the "New" mark and returns early. The setter has already raised
            // the change, so the final notify is not needed.
            if (newItem is IDetailViewModel && (newItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New) {
                SelectMarkName = "New";
                return;
            }
            // A read-only detail takes the list manager's key, or "AllManager" when it is null. A
            // detail in any other mode keeps the current mark.
            if (newItem is IDetailViewModel && (newItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.ReadOnly && this.ListManagerViewModel != null) {
                SelectMarkName = this.ListManagerViewModel.LeftFilterKey ?? "AllManager";
            }
            NotifyOfPropertyChange(() => SelectMarkName);
        }


        /// <summary>
        /// Starts at 0 and is only stored and returned here.
        /// </summary>
        private long? _infosCount = 0;
        public virtual long? InfosCount {
            set { _infosCount = value; }
            get { return _infosCount; }
        }


        public IContainerManagerViewModel PrevioseModel { get { return _previoseModel; } set { _previoseModel = value; } }
        #endregion
        private IContainerManagerViewModel _previoseModel;

        public void SetPrevioseModel(IContainerManagerViewModel iContainerManagerViewModel) {
            this.PrevioseModel = iContainerManagerViewModel;
        }

        public IContainerManagerViewModel GetPrevioseModel() {
           return this.PrevioseModel;
        }

        
        public bool isNeededReturn { get { return _isNeededReturn; } set { _isNeededReturn = value; } }
        /// <summary>
        /// Defaults to true and is only stored and returned here.
        /// </summary>
        private bool _isNeededReturn = true;

        #region ActiveItem2 开启与关闭动画及按钮事件
        /// <summary>
        /// Finds the element named "ActiveItem2" inside this view model's view. It returns null
        /// when the view is not a ContentControl or has no such element, and the animations target
        /// this element.
        /// </summary>
        protected virtual ContentControl SelectionContentControl {
            get {
                var selItemContainer = this.GetView() as ContentControl;
                if (selItemContainer == null)
                    return null;
                var result = selItemContainer.FindName("ActiveItem2") as ContentControl;
                return result;
            }
        }

        protected virtual ToggleButton BtnCollapseSelecionView {
            get {
                // Searches the panel's visual tree for the toggle button. Open and Close use a
                // null result to tell that no button is present.
                return CommonVisualTreeHelper.GetVisualChildByName(this.SelectionContentControl, "btnCollapseSelectionControl") as ToggleButton;
            }
        }

        private bool isSelectChildViewModelOpened = false;
        public bool IsSelectChildViewModelOpened {
            get { return isSelectChildViewModelOpened; }
            set {
                isSelectChildViewModelOpened = value;
                NotifyOfPropertyChange(() => IsSelectChildViewModelOpened);
            }
        }

        public void CollapseBtnClick(object sender) {
            ToggleButton btn = sender as ToggleButton;
            if (btn == null)
                return;

            //检查子窗体是否允许关闭
            var activeItem = this.ActiveItem2 as ScreenViewModel;
            // When the second slot holds a screen with its own active item and no child window
            // exists or is open, the click closes that inner item instead of moving the panel.
            // Unsaved changes that were not triggered by a save first need a Yes from the user.
            if (activeItem != null && activeItem.ActiveItem != null && !activeItem.IsChildWindowExists() && !activeItem.IsChildWindowOpened()) {
                var detail = activeItem.ActiveItem as DetailViewModelBase;
                if (detail != null && detail.HasChanged && !detail.IsCloseTriggeredBySave) {
                    var msg = LanguageReader.GetValue("Message_ConfirmLeave?");
                    var dialogResult = MessageDialogView.ShowWarning(SelfView, msg, MessageDialogButton.YesNo);
                    if (dialogResult != MessageDialogResult.Yes) {
                        return;
                    }
                }

                activeItem.ActiveItem.TryClose();
                return;
            }

            // Otherwise the click toggles the panel. A closed panel expands. An open one
            // collapses, and a changed detail in the second slot needs a Yes first.
            if (!IsSelectChildViewModelOpened) {
                BeginExpandAnimation();
            } else {
                var detail = activeItem as DetailViewModelBase;
                if (detail != null && detail.HasChanged && !detail.IsCloseTriggeredBySave) {
                    var msg = LanguageReader.GetValue("Message_ConfirmLeave?");
                    var dialogResult = MessageDialogView.ShowWarning(SelfView, msg, MessageDialogButton.YesNo);
                    if (dialogResult != MessageDialogResult.Yes) {
                        return;
                    }
                    BeginCollapseAnimation();
                } else {
                    BeginCollapseAnimation();
                }
            }
        }

        /// <summary>
        /// Moves the fourth transform's X from 760 to 0 over lastTime milliseconds, 1000 by
        /// default. The first and last quarters speed up and slow down, and the panel slides in
        /// from the right. The flag is set as soon as the animation starts.
        /// </summary>
        private void BeginExpandAnimation(double lastTime = 1000) {
            var eaMove = new Storyboard();
            var animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(lastTime));
            animation.From = 760;
            animation.To = 0;
            animation.AccelerationRatio = 0.25;
            animation.DecelerationRatio = 0.25;

            eaMove.Children.Add(animation);
            Storyboard.SetTarget(animation, SelectionContentControl);
            Storyboard.SetTargetProperty(animation, new System.Windows.PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.X)"));
            eaMove.Begin();

            IsSelectChildViewModelOpened = true;
        }

        /// <summary>
        /// Reverses the expand animation from 0 to 760, sliding the panel out of view, and clears
        /// the opened flag at the start.
        /// </summary>
        private void BeginCollapseAnimation(double lastTime = 1000) {
            var eaMove = new Storyboard();
            var animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(lastTime));
            animation.From = 0;
            animation.To = 760;
            animation.AccelerationRatio = 0.25;
            animation.DecelerationRatio = 0.25;

            eaMove.Children.Add(animation);
            Storyboard.SetTarget(animation, SelectionContentControl);
            Storyboard.SetTargetProperty(animation, new System.Windows.PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.X)"));
            eaMove.Begin();

            IsSelectChildViewModelOpened = false;
        }

        public void ClickCollapseButton() {
            if (BtnCollapseSelecionView != null) {
                // Raises a Click on the toggle button, as a user click would, so the panel moves
                // through the same click handling.
                BtnCollapseSelecionView.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent, BtnCollapseSelecionView));
            }
        }

        public void OpenSelectionContentControl() {
            if (BtnCollapseSelecionView == null)
                return;
            // Clicks only while the panel is closed, so calling this when the panel is already
            // open does not toggle it shut.
            if (!IsSelectChildViewModelOpened) {
                ClickCollapseButton();
            }
        }

        public void CloseSelectionContentControl() {
            // Without a toggle button nothing slides the panel out, so its item is taken off.
            if (BtnCollapseSelecionView == null)
                ActiveItem2 = null;
            else if (IsSelectChildViewModelOpened) {
                ClickCollapseButton();
            }
        }
        #endregion

        #region DeactivateItem
        /// <summary>
        /// Any deactivation in the container also closes the selection panel after the base
        /// handling.
        /// </summary>
        public override void DeactivateItem(IScreenViewModel item, bool close) {
            base.DeactivateItem(item, close);
            CloseSelectionContentControl();
        }
        #endregion
    }
}
