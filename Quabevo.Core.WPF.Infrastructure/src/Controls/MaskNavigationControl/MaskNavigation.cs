/*
 * Hosts a set of MaskNavigationItem toggle buttons and makes them act as one exclusive group.
 * Containers are added to NavigationItems as they are prepared and removed as they are cleared,
 * and each item uses that list, through its MasterNavigation back-reference, to uncheck its
 * siblings when it becomes checked. Setting ActiveItemName checks the item whose Name matches. A
 * mouse press on an item first raises the bubbling ItemActivedChanged event, and a handler can
 * mark it handled to stop the press. ClearAllCheck unchecks every item by lowering each item's
 * guard, because the item's own coercion otherwise turns false back into true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace Quabevo.Core.WPF.Infrastructure.Controls.MaskNavigationControl
{
    public class MaskNavigation : ItemsControl
    {
        #region Event
        /// <summary>
        /// Registered with the Bubble strategy, so ancestors of the navigation can handle it;
        /// handlers receive the old and new values typed as object.
        /// </summary>
        public static readonly RoutedEvent ItemActivedChangedEvent =
            EventManager.RegisterRoutedEvent("ItemActivedChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>),
            typeof(MaskNavigation));

        [Category("Behavior")]
        public event RoutedPropertyChangedEventHandler<object> ItemActivedChanged
        {
            add { AddHandler(ItemActivedChangedEvent, value); }

            remove { RemoveHandler(ItemActivedChangedEvent, value); }

        }

        protected virtual void OnItemActiveChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            RaiseEvent(e);
        }

        /// <summary>
        /// Builds the args, raises them through the overridable OnItemActiveChanged and returns
        /// that same instance, so the caller can read Handled after all handlers have run;
        /// MaskNavigationItem passes null as the old value and itself as the new one.
        /// </summary>
        internal RoutedPropertyChangedEventArgs<object> ItemActiveChanged(object oldValue, object newValue)
        {
            RoutedPropertyChangedEventArgs<object> args =
                new RoutedPropertyChangedEventArgs<object>(oldValue, newValue, ItemActivedChangedEvent);

            this.OnItemActiveChanged(args);

            return args;
        }

      
        #endregion
        #region NavigationItems
        private List<MaskNavigationItem> _navigationItems;
        /// <summary>
        /// Created on first read; holds the prepared MaskNavigationItem containers in the order
        /// they were prepared, whether they were declared directly or generated for data items.
        /// </summary>
        public List<MaskNavigationItem> NavigationItems
        {
            get
            {
                if (_navigationItems == null)
                {
                    _navigationItems = new List<MaskNavigationItem>();
                }

                return _navigationItems;
            }
        }
        #endregion

        #region ActiveItemProperty
        /// <summary>
        /// The third metadata argument is a coerce callback, not a change callback, so the matching
        /// runs each time the value is set or coerced, and the value itself is always returned
        /// unchanged.
        /// </summary>
        public static readonly DependencyProperty ActiveItemNameProperty =
          DependencyProperty.Register("ActiveItemName", typeof(string), typeof(MaskNavigation),
          new UIPropertyMetadata(string.Empty, null, new CoerceValueCallback(OnActiveItemStringValueChanged)));

        public string ActiveItemName
        {
            get { return (string)GetValue(ActiveItemNameProperty); }
            set { SetValue(ActiveItemNameProperty, value); }
        }

        private static object OnActiveItemStringValueChanged(DependencyObject d, object basevalue)
        {
            var navigation = d as MaskNavigation;
            if (navigation != null && basevalue != null)
            {
                // Because they are a data-tempate generated instances, so we cannot use it directly
                foreach (MaskNavigationItem item in navigation.NavigationItems)
                {
                    // string.Equals(object) compares ordinally and is case-sensitive; setting
                    // IsChecked on the match runs that item's coercion, which unchecks the other
                    // items. A name that matches no item leaves every check as it was.
                    if (item.Name.Equals(basevalue))
                    {
                        item.IsChecked = true;
                    }
                }
            }

            return basevalue;
        }
        #endregion

        /// <summary>
        /// Unchecks every item. The guard is dropped around each set, so the item's coercion does
        /// not turn false back into true.
        /// </summary>
        public void ClearAllCheck()
        {
            foreach (MaskNavigationItem item in NavigationItems)
            {
                item.canCheckChange = false;
                item.IsChecked = false;
                item.canCheckChange = true;
            }
        }

        /// <summary>
        /// Items that already are a MaskNavigationItem or a Separator are used as their own
        /// containers; any other item is wrapped in a new MaskNavigationItem from the override
        /// below.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is MaskNavigationItem) || (item is Separator);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MaskNavigationItem();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            // Every MaskNavigationItem container, declared or generated, is tracked and joins the
            // group.
            if (element is MaskNavigationItem)
            {
                MaskNavigationItem container = element as MaskNavigationItem;
                container.MasterNavigation = this;
                // Gives the item its back-reference, which its IsChecked coercion and mouse
                // handling both depend on.
                NavigationItems.Add(container);
            }
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            if (element is MaskNavigationItem)
            {
                MaskNavigationItem container = element as MaskNavigationItem;
                NavigationItems.Remove(container);
            }
        }

        static MaskNavigation()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MaskNavigation), new FrameworkPropertyMetadata(typeof(MaskNavigation)));
        }
    }
}
