/*
 * Base for screens that edit one record: it tracks whether monitored entities have changed, runs a
 * validation pass that can focus the first control reporting an error, and guards closing with a
 * leave prompt. Save sets IsCloseTriggeredBySave and hands off to the subclass's OnSave, while
 * Cancel clears it and closes, so CanClose either skips or asks the leave question. The host
 * window's KeyDown is hooked after the view loads, once ScreenViewModel has resolved SelfView, and
 * unhooked again on close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Common;
using LanguageEx = Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Special.Theme.Views;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.Special;

namespace Quabevo.Core.ViewModelComponent.ViewModels
{
    public abstract class DetailViewModelBase : ScreenViewModel
    {
        /// <summary>
        /// Called by Save after IsCloseTriggeredBySave is set true, so a close issued from within
        /// the save skips the leave prompt in OnCanClose.
        /// </summary>
        protected abstract void OnSave();

        protected DetailViewModelBase()
        {
            // Created here because the HasError getter calls Clear on it without a null check.
            ErrorControlList = new List<DependencyObject>();
            NotifyOfPropertyChange(() => IsSubAccount);
        }

        protected override void OnViewLoaded(object view)
        {
            // The base call resolves SelfView (the view itself or its ancestor Window), so it must
            // run before the check below.
            base.OnViewLoaded(view);
            if (SelfView != null)
                SelfView.KeyDown += SelfView_KeyDown;
        }

        /// <summary>
        /// 标识是否是单据明细
        /// </summary>
        protected virtual bool IsBillDetail => false;

        public override void TryClose()
        {
            base.TryClose();
            // Unhooking stops the window from routing key presses into a screen that is closing;
            // the child window, if one was set, is closed as well.
            if (SelfView != null)
                SelfView.KeyDown -= SelfView_KeyDown;
            if (_childView != null) _childView.Close();
        }

        public override void TryClose(bool? dialogResult)
        {
            base.TryClose(dialogResult);
            if (SelfView != null)
                SelfView.KeyDown -= SelfView_KeyDown;
        }


        private void SelfView_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDwon(sender, e);
        }

        /// <summary>
        /// Does nothing beyond the inactive check; subclasses override it to react to keys pressed
        /// on the host window.
        /// </summary>
        protected virtual void OnKeyDwon(object sender, KeyEventArgs e)
        {
            if (!IsActive)
                return;
        }

        #region HandleNotifyChanged

        public virtual bool IsSubAccount => LoginStoring.IsSubAccount;

        /// <summary>
        /// 标识是否发生了业务数据改变
        /// </summary>
        private bool _hasChanged;

        public virtual bool HasChanged
        {
            get { return _hasChanged; }
            set
            {
                _hasChanged = value;
                NotifyOfPropertyChange(() => HasChanged);
            }
        }

        /// <summary>
        /// 监测实体发生的改变
        /// </summary>
        /// <param name="entity">需要监测的实体</param>
        protected void MonitorHasChanged(object entity)
        {
            if (entity == null) return;
            // Only the first notification flips HasChanged; later ones return early, so HasChanged
            // raises its change once until something sets it back to false.
            entity.SubscribeNotify((s, e) =>
                {
                    if (HasChanged) return;
                    HasChanged = true;
                }, this
            );
        }

        /// <summary>
        /// 监测实体发生的改变
        /// </summary>
        /// <param name="entities">需要监测的实体集合</param>
        protected void MonitorCollectionAndItemHasChanged<T>(IList<T> entities)
        {
            if (entities == null) return;
            // The collection subscription reports adds and removes, and the loop below subscribes
            // each item present now, so an item added later counts as a collection change but its
            // own property changes are not watched by this call.
            entities.SubscribeCollectionNotify((s, e) =>
            {
                if (HasChanged) return;
                HasChanged = true;
            }, this
                );

            foreach (var item in entities)
                MonitorHasChanged(item);
        }

        #endregion

        #region ErrorValidate

        /// <summary>
        /// 设置可用的验证，这是为了在点击SaveError的时候让错误提示显示出来
        /// </summary>
        public bool IsEnableValidate
        {
            get;
            set;
        }

        private bool _doUpdateSource;

        public bool DoUpdateSource
        {
            get { return _doUpdateSource; }
            set
            {
                _doUpdateSource = value;
            }
        }

        private List<DependencyObject> _errorControlList;

        public List<DependencyObject> ErrorControlList
        {
            get { return _errorControlList; }
            set { _errorControlList = value; }
        }

        public bool HasError
        {
            get
            {
                // The first HasError read switches validation display on and notifies, so error
                // markers bound to IsEnableValidate appear from then on.
                if (IsEnableValidate == false)
                {
                    IsEnableValidate = true;
                    NotifyOfPropertyChange(() => IsEnableValidate);
                }

                // The list is emptied here and can only be refilled by whatever reacts to the
                // DoUpdateSource notification below, so ErrorControlList.Any() is true only if
                // controls were added during that notification.
                ErrorControlList.Clear();
                ErrorControlList.SubscribeCollectionNotify((e, a) =>
                {
                }, this);

                DoUpdateSource = true;
                NotifyOfPropertyChange(() => DoUpdateSource);
                if (ErrorControlList.Any())
                {
                    // 定位到错误的字段所在的控件中
                    foreach (DependencyObject d in ErrorControlList)
                    {
                        if (d is GridAutoCompleteBox)
                        {
                            GridAutoCompleteBox comp = d as GridAutoCompleteBox;
                            comp.TextBox.Focus();
                            break;
                        }
                        if (d is AutoCompleteEmailTextBoxEx)
                        {
                            AutoCompleteEmailTextBoxEx comp = (AutoCompleteEmailTextBoxEx)d;
                            comp.Focus();
                            break;
                        }
                        if (d is TextBoxEx)
                        {
                            break;
                        }
                    }

                    if (ErrorPopUpPanel != null)
                    {
                        // Passes a language key rather than display text; the panel is looked up
                        // by name when the view loads.
                        ErrorPopUpPanel.Show("Validation_InfoIsWrong");
                    }

                    return true;
                }
                return false;
            }
        }

        public virtual void Validate(RoutedEventArgs e)
        {
            // Turns validation display off again only after a full pass; this setter raises no
            // notification.
            if (IsValidatePassed(e))
                IsEnableValidate = false;
        }

        protected bool IsValidatePassed(RoutedEventArgs e)
        {
            // Order matters: subclass preparation, then the HasError read with its side effects,
            // then OnAfterValidate, which short-circuit skips when an error was found. Marking the
            // event handled on error stops it routing further.
            OnBeforeValidate();
            e.Handled = HasError;
            return !e.Handled && OnAfterValidate(e);
        }

        protected virtual void OnBeforeValidate() { }
        protected virtual bool OnAfterValidate(RoutedEventArgs e)
        {
            return true;
        }
        #endregion

        #region SaveCancel

        public bool IsCloseTriggeredBySave { get; set; }

        protected void SimulateLostFocus()
        {
            var elementFocus = Keyboard.FocusedElement;
            if (elementFocus != null)
            {
                elementFocus.RaiseEvent(new RoutedEventArgs(UIElement.LostFocusEvent, elementFocus));
            }
        }

        public virtual void Save()
        {
            IsCloseTriggeredBySave = true;
            OnSave();
        }

        public virtual void Cancel()
        {
            // Cleared so the TryClose(false) below goes through OnCanClose to CanLeave and may
            // prompt.
            IsCloseTriggeredBySave = false;
            this.TryClose(false);
        }

        #endregion

        #region CanClose

        /// <summary>
        /// 当单据被保存成功或是取消是需要直接关闭，这时就不需要判断是否需要离开
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            // When OnCanClose refuses, the callback is never invoked, so the close check is not
            // answered.
            if (!OnCanClose())
                return;
            base.CanClose(callback);
        }

        protected virtual bool OnCanClose()
        {
            // A close that follows Save leaves without asking.
            if (IsCloseTriggeredBySave)
                return true;

            return CanLeave();
        }

        public bool IsLeave { get; set; }

        /// <summary>
        /// The same question when leaving by cancel (isExit false) or by exiting; the base asks alike in both cases.
        /// </summary>
        public virtual bool CanLeave(bool isExit = false)
        {
            return CanLeave();
        }

        protected virtual bool CanLeave()
        {
            // Only a bill detail with unsaved changes asks; every other case sets IsLeave true
            // with no dialog. Example: IsBillDetail true, HasChanged true and the user presses OK
            // gives IsLeave true; any other dialog result gives false.
            if (!IsBillDetail || !HasChanged)
            {
                IsLeave = true;
                return IsLeave;
            }

            var message = LanguageEx.LanguageReader.GetValue("Message_ConfirmLeave?");

            var result = MessageDialogView.ShowWarning(SelfView, message);
            IsLeave = result == MessageDialogResult.OK;
            return IsLeave;
        }

        #endregion

        #region NotifyChanged
        protected virtual void AddSubscribeNotify()
        {
            // Stores the same first-change-only logic as MonitorHasChanged as a delegate in the
            // protected field below, so code with access to it can mark the screen changed
            // directly.
            this._hasChangedAction = () =>
            {
                if (HasChanged) return;
                HasChanged = true;
            };
        }

        protected Action _hasChangedAction = null;
        #endregion
    }
}
