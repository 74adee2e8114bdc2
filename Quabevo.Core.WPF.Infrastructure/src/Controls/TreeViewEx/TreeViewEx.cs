/*
 * A TreeView that tracks one "active" item, separate from the built-in selection, through the
 * ActiveStatus of its TreeViewItemEx containers. An item becomes active either through a click or
 * through SelectItemBySelectMark. A click raises the bubbling ItemActivedChanged event, and any
 * handler that marks it Handled stops the activation. Setting SelectItemBySelectMark runs a
 * coercion that walks the whole tree, activates items whose SelectMark matches and expands their
 * ancestors. ActiveTreeViewItem holds the current active container and RightSelectedTreeViewItem
 * the last right-clicked one; TreeViewItemEx updates both. The tree walks generate containers on
 * demand, including inside virtualizing panels, so they can force layout passes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx
{
    public class TreeViewEx : TreeView
    {
        /// <summary>
        /// Bubble routing lets elements above the tree listen as well. The event is raised on the
        /// tree itself, not on the clicked item.
        /// </summary>
        public static readonly RoutedEvent ItemActivedChangedEvent = EventManager.RegisterRoutedEvent(
        "ItemActivedChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(TreeViewEx));

        /// <summary>
        /// The status given to an item that SelectItemBySelectMark activates. At its default of
        /// None, Full is used instead.
        /// </summary>
        public static readonly DependencyProperty ActiveStatusProperty =
            DependencyProperty.Register("ActiveStatus", typeof(TreeViewItemExActiveStatus), typeof(TreeViewEx),
               (new PropertyMetadata(TreeViewItemExActiveStatus.None)));

        /// <summary>
        /// Only a coerce callback is registered. The search runs inside coercion, and the value
        /// itself passes through unchanged.
        /// </summary>
        public static readonly DependencyProperty SelectItemBySelectMarkProperty = DependencyProperty.Register
            ("SelectItemBySelectMark", typeof(string), typeof(TreeViewEx),
            new UIPropertyMetadata(null, null, OnCoreceSelectItemBySelectMarkChanged));

        /// <summary>
        /// Backing field for ActiveTreeViewItem. It is also read and reset directly by
        /// ClearActiveTreeViewItems.
        /// </summary>
        private TreeViewItemEx _activeTreeViewItem;

        public static readonly DependencyProperty TreeViewTypeProperty = DependencyProperty.Register("TreeViewType", typeof(string), typeof(TreeViewEx),
              new PropertyMetadata(null));

        static TreeViewEx()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeViewEx), new FrameworkPropertyMetadata(typeof(TreeViewEx)));
        }

        public TreeViewEx()
        {
            // Cleared only for the length of the coercion walk below.
            this.EnableClickToSelect = true;
        }

        [System.ComponentModel.Category("Behavior")]
        public event RoutedPropertyChangedEventHandler<object> ItemActivedChanged
        {
            add
            {
                this.AddHandler(ItemActivedChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(ItemActivedChangedEvent, value);
            }
        }

        /// <summary>
        /// Returns the same args object that was raised, so the caller can read Handled after every
        /// handler has run.
        /// </summary>
        internal RoutedPropertyChangedEventArgs<object> ItemActiveChanged(object oldValue, object newValue)
        {
            var itemActivedEvent = new RoutedPropertyChangedEventArgs<object>(oldValue, newValue, ItemActivedChangedEvent);
            this.RaiseEvent(itemActivedEvent);

            return itemActivedEvent;
        }

        public TreeViewItemExActiveStatus ActiveStatus
        {
            get { return (TreeViewItemExActiveStatus)this.GetValue(ActiveStatusProperty); }
            set { this.SetValue(ActiveStatusProperty, value); }
        }

        public string SelectItemBySelectMark
        {
            get { return (string)this.GetValue(SelectItemBySelectMarkProperty); }
            set { this.SetValue(SelectItemBySelectMarkProperty, value); }
        }

        internal bool EnableClickToSelect { get; set; }

        /// <summary>
        /// Does nothing when the tree has no items or the value is null. Otherwise it searches from
        /// each top-level item: the item is used as is when it is its own container, or else its
        /// generated container. A container that has not been generated yet comes back null and is
        /// skipped by the search.
        /// </summary>
        private static object OnCoreceSelectItemBySelectMarkChanged(DependencyObject d, object basevalue)
        {
            var tree = d as TreeViewEx;
            if (tree.HasItems && basevalue != null)
            {
                tree.EnableClickToSelect = false;
                foreach (var item in tree.Items)
                {
                    var treeViewItem = (item as TreeViewItemEx) ?? (tree.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItemEx);
                    tree.SelectTreeViewExItemBySelectMark(treeViewItem as TreeViewItemEx, basevalue.ToString());
                }
                tree.EnableClickToSelect = true;
            }

            return basevalue;
        }

        /// <summary>
        /// Depth-first search that returns true when root or any descendant matched name. Every
        /// item that has a SelectMark and does not match is set to None, as is every such item when
        /// name is null or empty. Items with a null SelectMark are never changed, only searched
        /// through. A match is not searched below. When several items match, each in turn displaces
        /// the previous active item, so only the last match visited stays active.
        /// </summary>
        private bool SelectTreeViewExItemBySelectMark(TreeViewItemEx root, string name)
        {
            var returnValue = false;
            if (root == null) { return false; }
            if (root.SelectMark != null)
            {
                if ((!root.SelectMark.Equals(name)) || string.IsNullOrEmpty(name))
                {
                    root.ActiveStatus = TreeViewItemExActiveStatus.None;
                }
                else
                {
                    #region 激活节点

                    // The matched item replaces the tree's current active item, and the old one is
                    // set back to None. An item that is already active is left as is.
                    if (root.ParentTreeViewEx.ActiveTreeViewItem == null)
                    {
                        root.ParentTreeViewEx.ActiveTreeViewItem = root;
                    }
                    else if (!root.ParentTreeViewEx.ActiveTreeViewItem.Equals(root))
                    {
                        root.ParentTreeViewEx.ActiveTreeViewItem.ActiveStatus = TreeViewItemExActiveStatus.None;
                        root.ParentTreeViewEx.ActiveTreeViewItem = root;
                    }

                    #endregion

                    // Example: with the tree's ActiveStatus left at None, the match gets Full. Any
                    // other tree status is copied onto the item unchanged.
                    if (this.ActiveStatus == TreeViewItemExActiveStatus.None)
                    {
                        root.ActiveStatus = TreeViewItemExActiveStatus.Full;
                    }
                    else
                    {
                        root.ActiveStatus = this.ActiveStatus;
                    }

                    return true;
                }
            }

            if (root.HasItems)
            {
                foreach (var item in root.Items)
                {
                    // Forces a layout pass while child containers are not generated yet, so
                    // ContainerFromItem has a chance to return them. Children still without a
                    // container are skipped.
                    if (root.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                    {
                        root.UpdateLayout();
                    }

                    var containItem = (item as TreeViewItemEx) ?? (root.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItemEx);
                    if (containItem != null && SelectTreeViewExItemBySelectMark(containItem as TreeViewItemEx, name))
                    {
                        returnValue = true;
                    }
                }
            }

            if (returnValue)
            {
                // Runs as the recursion unwinds, so every ancestor of a match is expanded and the
                // activated item becomes reachable on screen.
                root.IsExpanded = true;
                return returnValue;
            }

            return false;
        }

        /// <summary>
        /// Resets IsRightSelect on every item reachable from the tree's Items.
        /// </summary>
        internal void ClearIsRightSelect()
        {
            SetAllProperty(TreeViewItemEx.IsRightSelectProperty, false);
        }

        internal void ClearActive()
        {
            // Sets every reachable item to None. It does not reset ActiveTreeViewItem, unlike
            // ClearActiveTreeViewItems.
            SetAllProperty(TreeViewItemEx.ActiveStatusProperty, TreeViewItemExActiveStatus.None);
        }

        /// <summary>
        /// Items that are not their own containers are found through GetTreeViewItemEx, which may
        /// generate containers and run layout.
        /// </summary>
        private void SetAllProperty(DependencyProperty dependencyProperty, object value)
        {
            if (this.HasItems)
            {
                foreach (var item in this.Items)
                {
                    if (item is TreeViewItemEx)
                    {
                        SetAllProperty((TreeViewItemEx)item, dependencyProperty, value);
                    }
                    else
                    {
                        SetAllProperty(GetTreeViewItemEx(this, item), dependencyProperty, value);
                    }
                }
            }
        }

        /// <summary>
        /// Post-order: all descendants are set before root. A null root means no container was
        /// found, and that branch is skipped.
        /// </summary>
        private void SetAllProperty(TreeViewItemEx root, DependencyProperty dependencyProperty, object value)
        {
            if (root == null) { return; }

            if (root.HasItems)
            {
                foreach (var item in root.Items)
                {
                    if (item is TreeViewItemEx)
                    {
                        SetAllProperty((TreeViewItemEx)item, dependencyProperty, value);
                    }
                    else
                    {
                        SetAllProperty(GetTreeViewItemEx(root, item), dependencyProperty, value);
                    }
                }
            }

            root.SetValue(dependencyProperty, value);
        }

        /// <summary>
        /// Set by TreeViewItemEx on a right click over an item with a context menu.
        /// </summary>
        public TreeViewItemEx RightSelectedTreeViewItem { get; set; }

        public TreeViewItemEx ActiveTreeViewItem
        {
            get { return this._activeTreeViewItem; }
            set { this._activeTreeViewItem = value; }
        }

        /// <summary>
        /// Clears only the one item recorded as active; other items with a non-None status keep it.
        /// Has no effect when nothing is recorded.
        /// </summary>
        internal void ClearActiveTreeViewItems()
        {
            if (this._activeTreeViewItem != null)
            {
                this._activeTreeViewItem.ActiveStatus = TreeViewItemExActiveStatus.None;
                this._activeTreeViewItem = null;
            }
        }

        public string TreeViewType
        {
            get { return (string)this.GetValue(TreeViewTypeProperty); }
            set { this.SetValue(TreeViewTypeProperty, value); }
        }

        /// <summary>
        /// Looks below container for the TreeViewItemEx whose DataContext is item, depth-first
        /// through generated children, and returns the first hit or null. Each level applies
        /// templates and locates its items host panel. When that panel is a
        /// BringVirtualizingStackPanel, every index is brought into view so its container gets
        /// generated. Searching a large virtualized branch can therefore realize and scroll through
        /// all of its children.
        /// </summary>
        private TreeViewItemEx GetTreeViewItemEx(ItemsControl container, object item)
        {
            if (container != null)
            {
                // DataContext and item are compared as object references, not by value equality.
                if (container.DataContext == item && container is TreeViewItemEx)
                {
                    return container as TreeViewItemEx;
                }

                if (container is TreeViewItemEx)
                {
                    var treeViewItem = (TreeViewItemEx)container;
                    var isExpanded = treeViewItem.IsExpanded;
                }

                container.ApplyTemplate();
                var template = container.Template;
                if (template != null)
                {
                    // Looks first for a template part named ItemsHost, then for the first
                    // ItemsPresenter among the visual descendants. If none exists yet, it runs one
                    // layout pass and looks again.
                    var itemsPresenter =
                        (ItemsPresenter)template.FindName("ItemsHost", container);

                    if (itemsPresenter != null) { itemsPresenter.ApplyTemplate(); }
                    else
                    {
                        itemsPresenter = this.FindVisualChild<ItemsPresenter>(container);
                        if (itemsPresenter == null)
                        {
                            container.UpdateLayout();
                            itemsPresenter = this.FindVisualChild<ItemsPresenter>(container);
                        }
                    }

                    // The host panel is taken to be the presenter's first visual child.
                    var itemsHostPanel = (Panel)VisualTreeHelper.GetChild(itemsPresenter, 0);
                    var children = itemsHostPanel.Children;

                    var virtualizingPanel = itemsHostPanel as BringVirtualizingStackPanel;

                    for (int i = 0, count = container.Items.Count; i < count; i++)
                    {
                        TreeViewItemEx subContainer;
                        if (virtualizingPanel != null)
                        {
                            // Under virtualization, the container at index i exists only after it
                            // is brought into view. Indexes that still yield no container are
                            // skipped.
                            virtualizingPanel.BringIntoView(i);

                            subContainer = container.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItemEx;

                            if (subContainer == null) continue;
                        }
                        else
                        {
                            var itemExContent = container.ItemContainerGenerator.ContainerFromIndex(i);

                            if (!(itemExContent is TreeViewItemEx)) continue;

                            subContainer = (TreeViewItemEx)itemExContent;
                        }

                        if (subContainer != null)
                        {
                            var resultContainer = GetTreeViewItemEx(subContainer, item);
                            if (resultContainer != null)
                            {
                                return resultContainer;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first search for the first visual descendant of type T. The starting visual itself
        /// is not checked. Returns null when nothing is found.
        /// </summary>
        private T FindVisualChild<T>(Visual visual) where T : Visual
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                var child = (Visual)VisualTreeHelper.GetChild(visual, i);
                if (child != null)
                {
                    var variable = child as T;
                    if (variable != null) return variable;
                    var result = this.FindVisualChild<T>(child);
                    if (result != null) return result;
                }
            }

            return default(T);
        }

        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            // Every generated container is a TreeViewItemEx, which the casts in the tree walks
            // above rely on.
            return new TreeViewItemEx();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // TreeViewItemEx and TreeViewItemSeparator instances placed directly in Items are used
            // as they are, with no container wrapped around them.
            return item is TreeViewItemEx || item is TreeViewItemSeparator;
        }

        protected override void PrepareContainerForItemOverride(System.Windows.DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
        }
    }
}
