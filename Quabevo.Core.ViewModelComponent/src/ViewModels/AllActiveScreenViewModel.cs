/*
 * A conductor that keeps many child screens active at once and shows two of them in an upper slot
 * (ActiveItem1) and a lower slot (ActiveItem2). ActivateItem goes through ChangeActiveItem and
 * EnsureItem, which keep the upper item at index 0 of Items, move a lower-slot item to the end,
 * and put every other new item at the front. Closing the upper item promotes Items[1] into the
 * upper slot. On activation it reads the price-module read rights from LoginStoring. When the view
 * loads it finds the owning Window and the named message and error popups, and it binds named
 * content controls to the two slots.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using System.Reflection;
using System.Windows;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.WPF.Common.Extensions;
using System.Windows.Controls;
using Quabevo.Data.Entity.Authority;
using Quabevo.Data.Service;
using System.Windows.Data;
using Quabevo.Core.WPF.Infrastructure.Controls;


namespace Quabevo.Core.ViewModelComponent.ViewModels
{
    /// <summary>
    /// A base view model for items that require activation and need to maintain an
    /// internal collection of children.  Mutiple Items can active.
    /// </summary>
    public abstract class AllActiveScreenViewModel : Conductor<IScreenViewModel>.Collection.AllActive, IAllActiveScreenViewModel
    {
        public bool IsAllowReadPurchaseOrder { get; set; }
        public bool IsAllowReadSaleOrder { get; set; }
        public Window SelfView { get; set; }

        private IContainerManagerViewModel _containerViewModel;
        public virtual IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                return _containerViewModel; 
            }
            set
            {
                _containerViewModel = value; 
            }
        }

        private PopUpPanelControl _messagePopUpPanel;
        /// <summary>
        /// When a container view model is set, the container's panel takes priority, and the
        /// locally found panel is only a fallback.
        /// </summary>
        public virtual PopUpPanelControl MessagePopUpPanel
        {
            get
            {
                if (ContainerViewModel != null) return  ContainerViewModel.MessagePopUpPanel;
                else return _messagePopUpPanel;
            }
            protected set
            {
                _messagePopUpPanel = value;
            }
        }

        public PopUpPanelControl ErrorPopUpPanel { get; private set; }
        /// <summary>
        /// Looks up a public property on the loaded settings whose name equals guideType, sets it
        /// to true, saves, and raises "IsShow" plus the name; for example, "X" raises IsShowX. An
        /// unknown name returns without saving. A property that is not bool makes SetValue throw.
        /// </summary>
        public virtual void GuideKnown(string guideType)
        {
            var config = AppSetting.LoadData();

            var property = config.GetType().GetProperties().ToList().FirstOrDefault(x => x.Name == guideType);
            if (property == null) return;
            property.SetValue(config, true, BindingFlags.Public, null, null, null);
            config.SaveData();

            this.NotifyOfPropertyChange("IsShow" + guideType);


        }


        /// <summary>
        /// Active screen on upper area
        /// </summary>
        private IScreenViewModel _activeItem1;
        public IScreenViewModel ActiveItem1
        {
            get { return _activeItem1; }
            set
            {
                // Assigning an item closes the previous upper item through the base conductor and
                // activates the new one with base.ActivateItem, bypassing this class's overrides.
                // Assigning null only clears the slot and leaves the old item untouched.
                if (value != null)
                {
                    base.DeactivateItem(_activeItem1, true);

                    _activeItem1 = value;
                    base.ActivateItem(_activeItem1);
                    NotifyOfPropertyChange(() => ActiveItem1);
                }
                else
                {
                    _activeItem1 = value;
                    NotifyOfPropertyChange(() => ActiveItem1);
                }
            }
        }

        /// <summary>
        /// Active screen on below area
        /// </summary>
        private IScreenViewModel _activeItem2;
        public IScreenViewModel ActiveItem2
        {
            get { return _activeItem2; }
            set
            {
                if (value != null)
                {
                    base.DeactivateItem(_activeItem2, true);

                    _activeItem2 = value;
                    base.ActivateItem(_activeItem2);
                    NotifyOfPropertyChange(() => ActiveItem2);
                }
                else
                {
                    _activeItem2 = value;
                    NotifyOfPropertyChange(() => ActiveItem2);
                }
            }
        }

        /// <summary>
        /// Every plain activation request lands in the upper slot.
        /// </summary>
        public override void ActivateItem(IScreenViewModel item)
        {
            ActivateItem1(item);
        }

        public virtual void ActivateItem1(IScreenViewModel item)
        {
            ChangeActiveItem(item, true);
        }

        public virtual void ActivateItem2(IScreenViewModel item)
        {
            ActiveItem2 = item;
        }

        /// <summary>
        /// With close set, the item is removed only if CloseStrategy allows it. Without close, it
        /// is only deactivated and stays in Items.
        /// </summary>
        public override void DeactivateItem(IScreenViewModel item, bool close)
        {
            if (item == null) return;
            if (close)
            {
                CloseStrategy.Execute(new[] { item }, (canClose, closable) => {
                    if (canClose)
                    {
                        CloseItemCoreNew(item);
                    }
                });
            }

            else
            {
                item.TryDeactivate(false);
            }
        }
        private void CloseItemCoreNew(IScreenViewModel item)
        {
            // EnsureItem keeps the upper item at index 0, so Items[1] is the next item in order
            // and replaces it. The closing item is then closed by ChangeActiveItem with
            // closePrevious true.
            if (item.Equals(ActiveItem1))
            {
                var next = Items.Count > 1
                               ? Items[1]
                               : null;

                ChangeActiveItem(next, true);
            }
            else
            {
                item.TryDeactivate(true);
                if (item.Equals(ActiveItem2))
                    ActiveItem2 = null;
            }

            // Removal happens after deactivation, so Items[1] above is read while the closing item
            // is still at index 0.
            Items.Remove(item);
        }


        /// <summary>
        /// The old upper item is deactivated before the new one is placed, and the new one is
        /// activated only while this conductor is itself active. OnActivationProcessed reports the
        /// result afterwards.
        /// </summary>
        protected virtual void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            _activeItem1.TryDeactivate(closePrevious);
            newItem = EnsureItem(newItem);

            if (IsActive)
                newItem.TryActivate();

            _activeItem1 = newItem;
            NotifyOfPropertyChange("ActiveItem1");
            OnActivationProcessed(_activeItem1, true);
        }

        /// <summary>
        /// lastIndex is the position of the current upper item. For example, lastIndex 0 with 3
        /// items gives list[1]. lastIndex 3 with 4 items gives toRemoveAt 2, which is below 3, so
        /// list[2]. A single-item list, or lastIndex -1 (item not found), gives null.
        /// </summary>
        protected virtual IScreenViewModel DetermineNextItemToActivate(IList<IScreenViewModel> list, int lastIndex)
        {
            var toRemoveAt = lastIndex - 1;

            if (toRemoveAt == -1 && list.Count > 1)
                return list[1];

            if (toRemoveAt > -1 && toRemoveAt < list.Count - 1)
                return list[toRemoveAt];

            return null;
        }

        protected override IScreenViewModel EnsureItem(IScreenViewModel newItem)
        {
            // Reorders Items so that the upper item sits first. For example, with [A,B,C],
            // ensuring C gives [C,A,B]. If B is the lower item, ensuring B gives [A,C,B]. A null
            // item is replaced by the next candidate after the current upper item.
            if (this.ActiveItem2 == newItem)
            {
                var index = Items.IndexOf(newItem);

                if (index == -1)
                    Items.Add(newItem);
                else
                {
                    newItem = Items[index];
                    Items.Remove(newItem);
                    Items.Add(newItem);
                }
            }
            else if (newItem == null)
            {
                var index = ActiveItem1 != null ? Items.IndexOf(ActiveItem1) : 0;
                newItem = DetermineNextItemToActivate(Items, index);
            }
            else
            {
                var index = Items.IndexOf(newItem);

                if (index == -1)
                    Items.Insert(0, newItem);
                else
                {
                    newItem = Items[index];
                    Items.Remove(newItem);
                    Items.Insert(0, newItem);
                }
            }

            return base.EnsureItem(newItem);
        }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);

            // Only ContentControl views are wired. The bindings have no source, so they resolve
            // against each control's DataContext.
            var element = GetView() as ContentControl;
            if (element == null) return;

            // A control named ActiveItem is preferred, and ActiveItem1 is the fallback name for
            // the upper slot.
            var activeItemControl = element.FindName("ActiveItem") as ContentControl ?? element.FindName("ActiveItem1") as ContentControl;
            if (activeItemControl != null)
            {
                var binding = new Binding { Path = new PropertyPath("ActiveItem1") };
                BindingOperations.SetBinding(activeItemControl, View.ModelProperty, binding);
            }

            var activeItem2Control = element.FindName("ActiveItem2") as ContentControl;
            if (activeItem2Control != null)
            {
                var binding = new Binding { Path = new PropertyPath("ActiveItem2") };
                BindingOperations.SetBinding(activeItem2Control, View.ModelProperty, binding);
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // With no authority list loaded, both price rights default to allowed. Otherwise each
            // right needs an entry whose Authority equals AuthorityFlag.Read exactly.
            if (LoginStoring.ModuleAuthorityInfos == null)
            {
                IsAllowReadPurchaseOrder = true;
                IsAllowReadSaleOrder = true;
            }
            else
            {
                var pricPur = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.PricePurchase);
                var pricSale = LoginStoring.ModuleAuthorityInfos.FirstOrDefault(r => r.ModuleCode == AuthModule.PriceSale);
                IsAllowReadPurchaseOrder = pricPur != null && pricPur.Authority == AuthorityFlag.Read;
                IsAllowReadSaleOrder = pricSale != null && pricSale.Authority == AuthorityFlag.Read;
            }
            // The permission flags are auto-properties that raise nothing themselves, so bound
            // views only update through these explicit notifications.
            NotifyOfPropertyChange(() => IsAllowReadPurchaseOrder);
            NotifyOfPropertyChange(() => IsAllowReadSaleOrder);
        }
        protected override void OnViewLoaded(object view)
        {
            // SelfView is the view itself when it is a Window, and otherwise the nearest Window
            // above it in the tree.
            if (view is Window)
            {
                this.SelfView = view as Window;
            }
            else
            {
                SelfView = (view as DependencyObject).FindAncestor<Window>();
            }

            // The popups are looked up by the element names MessagePopup and ErrorPopup and are
            // assigned before the base handler runs.
            MessagePopUpPanel = view.SaftyGetProperty((DependencyObject d) => d.FindVisualChild<PopUpPanelControl>("MessagePopup"));
            ErrorPopUpPanel = view.SaftyGetProperty((DependencyObject d) => d.FindVisualChild<PopUpPanelControl>("ErrorPopup"));
            base.OnViewLoaded(view);
        }
        public override void CanClose(Action<bool> callback)
        {
            // The popup references are dropped only when the close goes ahead.
            base.CanClose(result =>
            {
                callback(result);
                // The caller's callback runs before the popups are cleared. Clearing
                // MessagePopUpPanel only empties the local field, so its getter still returns the
                // container's panel when one is set.
                if (result) this.MessagePopUpPanel = this.ErrorPopUpPanel = null;
            });
        }
    }
}
