/*
 * Attached SelectedCollection property that keeps each ProdInfo's IsSelected flag in step with an
 * ObservableCollection<ProdInfo> set on a DataGrid. Setting the property hooks two
 * CollectionChanged handlers. One marks added items selected and removed items unselected. The
 * other keeps a snapshot of the contents, so that a Reset, which carries no OldItems, can still
 * unselect the items that were dropped. The grid is only type-checked; the work happens on the
 * collection's items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Quabevo.Data.Entity;
using Microsoft.Windows.Controls;

namespace Quabevo.View.Base.Behaviors
{
    public class DataGridSelectionBinding
    {
        // 利用附加属性绑定DataGrid的SelectedItems
        public static readonly DependencyProperty SelectedCollectionProperty =
            DependencyProperty.RegisterAttached("SelectedCollection", typeof(object), typeof(DataGridSelectionBinding), new PropertyMetadata(null, OnSelectedCollectionChanged, OnCoerceSeletectedCollectionChanged));

        public static object GetSelectedCollection(DependencyObject obj)
        {
            return obj.GetValue(SelectedCollectionProperty);
        }

        public static void SetSelectedCollection(DependencyObject obj, object value)
        {
            obj.SetValue(SelectedCollectionProperty, value);
        }

        private static object OnCoerceSeletectedCollectionChanged(DependencyObject d, object basevalue)
        {
            return basevalue;
        }

        private static void OnSelectedCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as DataGrid;
            if (grid == null)
                return;
            // A value that is not an ObservableCollection<ProdInfo> is ignored, and no handlers
            // are attached.
            var selectedItems = GetSelectedCollection(grid) as ObservableCollection<ProdInfo>;
            if (selectedItems == null)
                return;
            // The snapshot is refreshed after every change and is what a Reset is compared
            // against. Example: snapshot {A, B}, then Clear(); neither is still contained, so both
            // get IsSelected false.
            var snapshot = new List<ProdInfo>(selectedItems);
            selectedItems.CollectionChanged += selectedInfos_CollectionChanged;
            selectedItems.CollectionChanged += (s, args) =>
            {
                if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                {
                    foreach (var info in snapshot)
                    {
                        if (!selectedItems.Contains(info))
                            info.IsSelected = false;
                    }
                }
                snapshot.Clear();
                snapshot.AddRange(selectedItems);
            };
        }

        private static void selectedInfos_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // 表示集合中添加了新的选择元素
            var newItems = e.NewItems;

            // 表示集合中删除了选择元素
            var oldItems = e.OldItems;

            // Added items are marked before removed ones, so on a Replace the outgoing items end
            // up unselected.
            if (newItems != null)
            {
                foreach (ProdInfo info in newItems)
                {
                    info.IsSelected = true;
                }
            }
            if (oldItems != null)
            {
                foreach (ProdInfo info in oldItems)
                {
                    info.IsSelected = false;
                }
            }
        }
    }
}
