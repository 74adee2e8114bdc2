/*
 * Base Caliburn.Micro conductor with one active child screen, holding the loading, no-authority
 * and network-error flags its view binds to. When the view loads it records the host Window and
 * finds the named message and error popups, which DetailViewModelBase uses for validation and
 * prompts; a close check that succeeds clears them again. Activation recomputes whether purchase
 * and sale prices may be read from the logged-in user's module authorities. It also keeps one
 * child window reference, writes behavior logs from the tag on the control that fired an action,
 * slides the active item in and out, renews a search throttle token and checks usage limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.WPF.Common;
using LanguageEx = Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Behaviors;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.MaskNavigationControl;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.Authority;
using Quabevo.Data.Service;
using Quabevo.Special.Theme.Views;
using Caliburn.Micro;

namespace Quabevo.Core.ViewModelComponent.ViewModels
{
    public abstract class ScreenViewModel : Conductor<IScreenViewModel>.Collection.OneActive, IScreenViewModel, ILoadingV2
    {
        /// <summary>
        /// Created once and exposed through WeakEventListeners; the readonly field is never
        /// replaced.
        /// </summary>
        private readonly List<IWeakEventListener> _weakEventListeners = new List<IWeakEventListener>();

        /// <summary>
        /// Set in OnViewLoaded and null until then, so users of it check for null.
        /// </summary>
        public Window SelfView { get; set;}

        public virtual bool IsAllowReadPurchaseOrder { get; set; } //进价单读权限

        public virtual bool IsAllowReadSaleOrder { get; set; } //售价单读权限

        #region ILoading

        private bool _isNetError;

        /// <summary>
        /// True when either flag is set; it has no setter, so both flag setters raise its change
        /// too.
        /// </summary>
        public bool IsNoShowList => IsNoAuthority || IsNetError;

        public bool IsNoAuthority
        {
            get { return _isNoAuthority; }
            set
            {
                _isNoAuthority = value;
                NotifyOfPropertyChange(() => IsNoAuthority);
                NotifyOfPropertyChange(() => IsNoShowList);
            }
        }

        public bool IsNetError
        {
            get { return _isNetError; }
            set
            {
                _isNetError = value;
                NotifyOfPropertyChange(() => IsNetError);
                NotifyOfPropertyChange(() => IsNoShowList);
            }
        }

        /// <summary>
        /// Plain auto property: unlike the other flags it raises no change notification.
        /// </summary>
        public bool IsNoShowDialog
        {
            get;
            set;
        }

        private bool _isLoading;

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }

            set
            {
                _isLoading = value;
                NotifyOfPropertyChange(() => IsLoading);
            }
        }

        private string _loadingMsg;

        public string LoadingMsg
        {
            get { return _loadingMsg; }
            set
            {
                _loadingMsg = value;
                NotifyOfPropertyChange(() => LoadingMsg);
            }
        }

        private bool _isLoadDataCompleted;
        private bool _isNoAuthority;

        public bool IsLoadDataCompleted
        {
            get { return _isLoadDataCompleted; }
            set
            {
                _isLoadDataCompleted = value;
                NotifyOfPropertyChange(() => IsLoadDataCompleted);
            }
        }

        /// <summary>
        /// Overrides that skip the base call leave IsLoadDataCompleted false.
        /// </summary>
        public virtual void LoadDataCompleted()
        {
            IsLoadDataCompleted = true;
        }

        /// <summary>
        /// Has no default behavior; screens that can reload override it.
        /// </summary>
        public virtual void RetryLoadData()
        {

        }

        public static string GetLanguageValue(string key)
        {
            var val = LanguageEx.LanguageReader.GetValue(key);

            // Null or empty values come back unchanged. Otherwise the literal two-character
            // sequences \r and \n become a real carriage return and line feed; for example stored
            // text A\nB (four characters) becomes A, a line feed, B.
            if (val.IsNullOrEmpty()) return val;
            val = val.Replace(@"\r", "\r");
            return val.IsNullOrEmpty() ? val : val.Replace(@"\n", "\n");
        }

        /// <summary>
        /// The keys are unique across the categories of LanguageCategorize, so the value is the key's.
        /// </summary>
        public static string GetLanguageValue(string category, string key)
        {
            return GetLanguageValue(key);
        }
        #endregion

        public virtual IContainerManagerViewModel ContainerViewModel { get; set; }

        private PopUpPanelControl _messagePopUpPanel;

        public virtual PopUpPanelControl MessagePopUpPanel
        {
            get
            {
                // When hosted in a container, the container's panel is returned and the value
                // stored by OnViewLoaded is not; the protected setter still writes the private
                // field.
                return ContainerViewModel == null ? _messagePopUpPanel : ContainerViewModel.MessagePopUpPanel;
            }

            protected set
            {
                _messagePopUpPanel = value;
            }
        }

        protected PopUpPanelControl _errorPopUpPanel;

        public virtual PopUpPanelControl ErrorPopUpPanel
        {
            get
            {
                // Unlike MessagePopUpPanel, always the screen's own panel, written only in
                // OnViewLoaded and ResetPopupPanel.
                return _errorPopUpPanel;
            }

            private set
            {
                _errorPopUpPanel = value;
            }
        }

        public List<IWeakEventListener> WeakEventListeners => _weakEventListeners;

        protected override void OnActivate()
        {
            base.OnActivate();
            // No authority list means both price permissions are granted.
            if (LoginStoring.ModuleAuthorityInfos == null)
            {
                IsAllowReadPurchaseOrder = true;
                IsAllowReadSaleOrder = true;
            }
            else
            {
                var poAuth = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.PricePurchase);
                var soAuth = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.PriceSale);
                // Read is granted only when the module's entry exists and its Authority equals
                // AuthorityFlag.Read exactly; a missing entry gives false.
                IsAllowReadPurchaseOrder = poAuth != null && poAuth.Authority == AuthorityFlag.Read;
                IsAllowReadSaleOrder = soAuth != null && soAuth.Authority == AuthorityFlag.Read;
            }
            // Explicit notifications are needed because these auto properties raise none
            // themselves.
            NotifyOfPropertyChange(() => IsAllowReadPurchaseOrder);
            NotifyOfPropertyChange(() => IsAllowReadSaleOrder);
        }

        protected override void OnViewLoaded(object view)
        {
            // A view that is not itself a Window is searched upward for its Window;
            // DetailViewModelBase hooks KeyDown on this value after this method returns.
            if (view is Window)
                SelfView = view as Window;
            else
                SelfView = (view as DependencyObject).FindAncestor<Window>();

            // Popups are found by the element names MessagePopup and ErrorPopup and stored before
            // the base call, so they are in place when the rest of the loaded handling runs.
            MessagePopUpPanel = view.SaftyGetProperty((DependencyObject d) => d.FindVisualChild<PopUpPanelControl>("MessagePopup"));
            ErrorPopUpPanel = view.SaftyGetProperty((DependencyObject d) => d.FindVisualChild<PopUpPanelControl>("ErrorPopup"));
            base.OnViewLoaded(view);
        }

        /// <summary>
        /// The popup references are cleared right after the base close check, only when the
        /// close goes ahead.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            // The caller's callback runs first, so it can still reach the popup panels before they
            // are cleared.
            base.CanClose(result =>
            {
                callback(result);
                if (result) ResetPopupPanel();
            });
        }

        public virtual void ResetPopupPanel()
        {
            MessagePopUpPanel = ErrorPopUpPanel = null;
        }

        public virtual void GuideKnown(string guideType)
        {
            // Marks a guide as seen: guideType must match a public property name of the loaded
            // AppSetting. Example: guideType "X" sets property X to true, saves, then raises a
            // change named IsShowX; an unknown name returns before anything is saved.
            var appSetting = AppSetting.LoadData();
            var appSettingType = appSetting.GetType();
            var guide = appSettingType.GetProperties().ToList().FirstOrDefault(x => x.Name == guideType);
            if (guide == null) return;
            guide.SetValue(appSetting, true, BindingFlags.Public, null, null, null);
            appSetting.SaveData();
            NotifyOfPropertyChange("IsShow" + guideType);
        }

        public void LogAccess(ActionExecutionContext sContext)
        {
            // Each supported source type has its log tag attached property read directly; an
            // unrecognized source leaves the string empty and nothing is written.
            string behaviorLog = string.Empty;
            if (sContext.Source is Button)
                behaviorLog = (string)(sContext.Source as Button).GetValue(AccessLogHelper.LogTagProperty);
            else if (sContext.Source is ToggleButton)
                behaviorLog = (string)(sContext.Source as ToggleButton).GetValue(AccessLogHelper.LogTagProperty);
            else if (sContext.Source is TextBox)
                behaviorLog = (string)(sContext.Source as TextBox).GetValue(AccessLogHelper.LogTagProperty);
            else if (sContext.Source is MenuItem)
                behaviorLog = (string)(sContext.Source as MenuItem).GetValue(AccessLogHelper.LogTagProperty);
            else if (sContext.Source is TreeViewEx)
            {
                var treeView = sContext.Source as TreeViewEx;
                behaviorLog = (string)treeView.GetValue(AccessLogHelper.LogTagProperty);
                // A tree without its own tag falls back to the tag on its selected item, when that
                // item is a TreeViewItemEx.
                if (behaviorLog.IsNullOrEmpty())
                {
                    var selectedTreeViewItem = (sContext.Source as TreeViewEx).SelectedItem;
                    if (selectedTreeViewItem is TreeViewItemEx)
                    {
                        var item = (TreeViewItemEx)selectedTreeViewItem;
                        if (item == null)
                            return;
                        behaviorLog = (string)item.GetValue(AccessLogHelper.LogTagProperty);
                    }
                }
            }
            else if (sContext.Source is MaskNavigationItem)
            {
                behaviorLog = (string)(sContext.Source as MaskNavigationItem).GetValue(AccessLogHelper.LogTagProperty);
            }
            else if (sContext.Source is MaskNavigation)
            {
                // For a MaskNavigation the tag comes from the newly selected item carried in the
                // event arguments, not from the control itself.
                if (sContext.EventArgs is RoutedPropertyChangedEventArgs<object>)
                {
                    var newValue = (sContext.EventArgs as RoutedPropertyChangedEventArgs<object>).NewValue;
                    if (newValue is MaskNavigationItem)
                        behaviorLog = (string)(newValue as MaskNavigationItem).GetValue(AccessLogHelper.LogTagProperty);
                }
            }
            else if (sContext.Source is DockPanel)
            {
                behaviorLog = (string)(sContext.Source as DockPanel).GetValue(AccessLogHelper.LogTagProperty);
            }
            // Only a non-empty tag is written to the in-memory behavior log.
            if (behaviorLog.IsNotNullOrEmpty())
                BehaviorLogAttribute.WriteLogInMemery(behaviorLog);
        }

        #region ChildWindow

        protected ChildWindow _childView;

        public bool IsChildWindowOpened()
        {
            // The reference existing is not enough: the child window must also report the Loaded
            // state.
            return _childView != null && _childView.WindowState == ChildViewState.Loaded;
        }

        public bool IsChildWindowExists()
        {
            return _childView != null;
        }

        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            // Stores the child window reference; the open and close methods below do nothing until
            // it has been set.
            _childView = childWindow;
        }

        public virtual void OpenChildView()
        {
            if (_childView != null) _childView.Show();
        }

        public virtual void OpenChildView(IListManagerViewModel childManagerViewModel)
        {
            if (_childView == null) return;
            // The manager's CanLeave is attached to the child's PreviewClose event before the
            // window is shown.
            _childView.PreviewClose += childManagerViewModel.CanLeave;
            _childView.Show();
        }

        public virtual void CloseChildView()
        {
            if (_childView != null) _childView.Close();
        }

        #endregion

        #region Behavior Log

        public void WriteBehaviorLog(string key)
        {
            BehaviorLogAttribute.Write(key);
        }

        #endregion

        #region Prevent MultipleClick

        public Dictionary<string, bool> DicDoingEvent { get; set; }

        public void PreventMultipleClick(Dictionary<string, bool> dicDoingEvent)
        {
            // Stores the caller's dictionary reference, not a copy, so entries the caller changes
            // are seen here.
            DicDoingEvent = dicDoingEvent;
        }




        #endregion

        #region ExpandAndCollapse

        public virtual ContentControl ActiveItemControl { get; set; }

        protected void BeginExpandAnimation(double lastTime = 500)
        {
            if (ActiveItemControl == null)
                return;
            // Slides ActiveItemControl along X from 760 to 0 over lastTime milliseconds (500 by
            // default), accelerating in the first quarter and decelerating in the last. The
            // property path requires its RenderTransform to be a TransformGroup whose first child
            // is a TranslateTransform.
            var storyboard = new Storyboard();
            var doubleAnimation = new DoubleAnimation
            {
                Duration = new Duration(TimeSpan.FromMilliseconds(lastTime)),
                From = 760,
                To = 0,
                AccelerationRatio = .25,
                DecelerationRatio = .25
            };

            storyboard.Children.Add(doubleAnimation);
            Storyboard.SetTarget(doubleAnimation, ActiveItemControl);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(TranslateTransform.X)"));

            storyboard.Begin();
            // Set as soon as the animation starts, not when it finishes.
            _isSliderOpen = true;
        }

        protected void BeginCollapseAnimation(double lastTime = 500)
        {
            if (ActiveItemControl == null)
                return;
            // Reverse of the expand animation: moves the same transform from 0 back to 760 and
            // marks the slider closed at start.
            var storyboard = new Storyboard();
            var doubleAnimation = new DoubleAnimation
            {
                Duration = new Duration(TimeSpan.FromMilliseconds(lastTime)),
                From = 0,
                To = 760,
                AccelerationRatio = .25,
                DecelerationRatio = .25
            };

            storyboard.Children.Add(doubleAnimation);
            Storyboard.SetTarget(doubleAnimation, ActiveItemControl);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(TranslateTransform.X)"));

            storyboard.Begin();
            _isSliderOpen = false;
        }

        #endregion

        #region SearchTextBoxThrottle

        protected CancellationTokenSource throttleCancelToken;

        protected void SearchTextThrottle()
        {
            // Each call cancels the token source from the previous call and replaces it, so a
            // delayed search holding an older token sees it cancelled once a newer call arrives.
            if (throttleCancelToken != null)
            {
                throttleCancelToken.Cancel();
                throttleCancelToken = null;
            }
            throttleCancelToken = new CancellationTokenSource();
        }

        #endregion

        #region CheckOverLimit

        protected bool IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule paramModule)
        {
            // When the request info reports the limit exceeded, the limit view is shown and true
            // tells the caller to stop.
            if (QuabevoCheckLimitRequestInfo.CheckOverLimit(paramModule))
            {
                VipLimitView.Show();
                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Slide state written by the expand and collapse animations.
        /// </summary>
        protected bool _isSliderOpen;
    }
}
