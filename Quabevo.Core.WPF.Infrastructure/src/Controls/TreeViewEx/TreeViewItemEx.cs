/*
 * Item container for TreeViewEx that carries the per-item state the tree works with: SelectMark
 * for mark-driven activation, ActiveStatus, IsRightSelect, an optional context menu and an icon
 * path. The owning tree is found by walking up the chain of ItemsControl parents. A single left
 * click raises the tree's ItemActivedChanged event and, unless a handler marks it handled, makes
 * this item the tree's ActiveTreeViewItem. A right click moves the right-select flag onto this
 * item. Child containers it generates are TreeViewItemEx as well, so the whole hierarchy shares
 * this behaviour.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx
{
    public class TreeViewItemEx : TreeViewItem
    {
        /// <summary>
        /// The ClickCount of the last left-button press. The release handler reads it to tell a
        /// single click from a double click.
        /// </summary>
        internal int clickCount;

        static TreeViewItemEx()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeViewItemEx), new FrameworkPropertyMetadata(typeof(TreeViewItemEx)));
        }

        /// <summary>
        /// Compared with SelectItemBySelectMark by ordinal string equality.
        /// </summary>
        public static readonly DependencyProperty SelectMarkProperty =
            DependencyProperty.Register("SelectMark", typeof(string), typeof(TreeViewItemEx), new UIPropertyMetadata(null));

        public string SelectMark
        {
            get { return (string)this.GetValue(SelectMarkProperty); }
            set { this.SetValue(SelectMarkProperty, value); }
        }

        public static readonly DependencyProperty ItemContextMenuProperty =
         DependencyProperty.Register("ItemContextMenu", typeof(ContextMenu), typeof(TreeViewItemEx), new UIPropertyMetadata(null, OnItemContextMenuChanged));

        public ContextMenu ItemContextMenu
        {
            get { return (ContextMenu)this.GetValue(ItemContextMenuProperty); }
            set { this.SetValue(ItemContextMenuProperty, value); }
        }

        /// <summary>
        /// The menu takes the tree's DataContext, not the item's. This is only done when the item
        /// is already in a TreeViewEx. Closing the menu clears the right-click
        /// flag.
        /// </summary>
        private static void OnItemContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                var treeViewItem = d as TreeViewItemEx;
                var contextMenu = e.NewValue as ContextMenu;
                if (contextMenu != null)
                {
                    var parentTreeView = treeViewItem.ParentTreeViewEx;
                    if (parentTreeView != null) contextMenu.DataContext = parentTreeView.DataContext;
                    contextMenu.Closed += (object o, RoutedEventArgs e1) =>
                     {
                         // The flag is cleared only while the item is in a tree that currently has
                         // a right-selected item.
                         if (treeViewItem.ParentTreeViewEx != null && treeViewItem.ParentTreeViewEx.RightSelectedTreeViewItem != null)
                         {
                             treeViewItem.IsRightSelect = false;
                         }
                     };
                }
            }
        }

        public static readonly DependencyProperty IconSourceProperty =
            DependencyProperty.Register("IconSource", typeof(string), typeof(TreeViewItemEx),
            new FrameworkPropertyMetadata(String.Empty, FrameworkPropertyMetadataOptions.AffectsRender, IconSourceChanged));

        public string IconSource
        {
            get { return (string)this.GetValue(IconSourceProperty); }
            set { this.SetValue(IconSourceProperty, value); }
        }

        /// <summary>
        /// Loads the stream only to check the path. An empty value is skipped; an invalid URI or a
        /// missing resource throws here.
        /// </summary>
        private static void IconSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty((string)e.NewValue))
                return;
            Application.GetResourceStream(new Uri((string)e.NewValue, UriKind.RelativeOrAbsolute));
        }

        internal ItemsControl ParentItemsControl
        {
            // The immediate owner of this container: the tree for a top-level item, the parent
            // item otherwise. Null when the container is not attached to an ItemsControl.
            get { return ItemsControl.ItemsControlFromItemContainer(this); }
        }

        internal TreeViewEx ParentTreeViewEx
        {
            get
            {
                // Repeats the upward walk on every read; nothing is cached. Returns null for an
                // item that is not yet inside a tree.
                var parentItemsControl = ParentItemsControl;
                while (parentItemsControl != null)
                {
                    var parentTreeView = parentItemsControl as TreeViewEx;
                    if (parentTreeView != null) return parentTreeView;
                    parentItemsControl = ItemsControl.ItemsControlFromItemContainer(parentItemsControl);
                }
                return null;
            }
        }

        public TreeViewEx GetParentTreeView()
        {
            return this.ParentTreeViewEx;
        }


        public TreeViewItem ParentTreeViewItemEx
        {
            // Null for a top-level item, whose owner is the tree itself rather than an item.
            get { return this.ParentItemsControl as TreeViewItem; }
        }


        /// <summary>
        /// -1 means "not computed yet". The first read recurses to the top and caches the result:
        /// top-level items are 0, and each nesting level adds 1. The value is never recomputed, so
        /// a read made before the item is attached stays 0.
        /// </summary>
        private int _level = -1;
        public int Level
        {
            get
            {
                if (this._level == -1)
                {
                    var parent =
                        ItemsControl.ItemsControlFromItemContainer(this) as TreeViewItemEx;
                    this._level = (parent != null) ? parent.Level + 1 : 0;
                }
                return this._level;
            }
        }

        public static readonly DependencyProperty ActiveStatusProperty =
            DependencyProperty.Register("ActiveStatus", typeof(TreeViewItemExActiveStatus), typeof(TreeViewItemEx),
               new PropertyMetadata(TreeViewItemExActiveStatus.None));

        public TreeViewItemExActiveStatus ActiveStatus
        {
            get { return (TreeViewItemExActiveStatus)this.GetValue(ActiveStatusProperty); }
            set { this.SetValue(ActiveStatusProperty, value); }
        }

        public static readonly DependencyProperty IsRightSelectProperty = DependencyProperty.Register(
                  "IsRightSelect", typeof(bool), typeof(TreeViewItemEx), new UIPropertyMetadata(false));

        public bool IsRightSelect
        {
            get { return (bool)this.GetValue(IsRightSelectProperty); }
            set { this.SetValue(IsRightSelectProperty, value); }
        }

        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            return new TreeViewItemEx();
        }
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeViewItemEx;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Stored for OnMouseLeftButtonUp, which activates the item only when the count is
            // exactly 1.
            this.clickCount = e.ClickCount;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            try
            {
                // Only an unhandled release acts, and it is then always marked handled, even if an
                // exception is thrown. Ancestor items receive the same bubbling event, see it
                // handled and skip their own activation.
                if (e != null && !e.Handled)
                {
                    #region 激活节点

                    if (this.clickCount == 1 && this.ParentTreeViewEx != null)
                    {
                        // oldValue is always null and newValue is this item. Handlers veto the
                        // activation by setting Handled.
                        var eventArgs = this.ParentTreeViewEx.ItemActiveChanged(null, this);
                        if (eventArgs != null && (!eventArgs.Handled))
                        {
                            // The status is saved before clearing and restored afterwards. If the
                            // clicked item was already active, it keeps its status instead of
                            // ending up at None.
                            var activeStatus = this.ActiveStatus;

                            this.ParentTreeViewEx.ClearActiveTreeViewItems();

                            this.ActiveStatus = activeStatus;
                            this.ParentTreeViewEx.ActiveTreeViewItem = this;
                        }
                    }

                    #endregion

                    e.Handled = true;
                }
            }
            catch (Exception) { e.Handled = true; }

            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);

            // With a menu, this item takes the right-select flag over from the previously
            // right-clicked item. Without one, only the previous flag is cleared, and
            // RightSelectedTreeViewItem still points at that item. Either way the event is marked
            // handled.
            if (!e.Handled)
            {
                if (this.ItemContextMenu != null)
                {
                    if (ParentTreeViewEx.RightSelectedTreeViewItem != null)
                    {
                        ParentTreeViewEx.RightSelectedTreeViewItem.IsRightSelect = false;
                    }
                    this.IsRightSelect = true;
                    ParentTreeViewEx.RightSelectedTreeViewItem = this;

                    //右键菜单设置正确定位，避免右键菜单的异常定位
                    this.Focus();
                }
                else
                {
                    if (ParentTreeViewEx.RightSelectedTreeViewItem != null)
                    {
                        ParentTreeViewEx.RightSelectedTreeViewItem.IsRightSelect = false;
                    }
                }

                e.Handled = true;
            }
        }
    }
}
