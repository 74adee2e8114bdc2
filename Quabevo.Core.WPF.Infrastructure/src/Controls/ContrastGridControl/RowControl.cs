/*
 * A headered items control for one grid row that can hide itself when IsEmptyLine or
 * IsLineValueSame is true, and that forwards wheel input to its ancestors. Each hide flag is a
 * dependency property whose coerce callback runs when the flag is set. The callback reads the
 * matching state property, which has a protected setter, and switches Visibility, passing the flag
 * value through unchanged. Every preview wheel event goes to MouseWheelHelper. FindAncestor is a
 * static helper that walks the visual tree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl.Helper;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl
{
    public class RowControl : HeaderedItemsControl
    {
        /// <summary>
        /// The third metadata argument is a coerce callback, not a change callback, so the
        /// visibility rule runs whenever a value is set, even an unchanged one.
        /// </summary>
        public static readonly DependencyProperty IsHideWhenRowEmptyProperty =
           DependencyProperty.Register("IsHideWhenRowEmpty", typeof(bool), typeof(RowControl),
           new UIPropertyMetadata(false, null, OnIsHideWhenLineEmptyChanged));

        public static readonly DependencyProperty IsHideWhenRowSameProperty =
            DependencyProperty.Register("IsHideWhenRowSame", typeof(bool), typeof(RowControl),
            new UIPropertyMetadata(false, null, OnIsHideWhenLineSameChanged));

        public static readonly DependencyProperty HighLightedSourceProperty =
            DependencyProperty.Register("HighLightedSource",
            typeof(ObservableCollection<bool>),
                typeof(RowControl), new UIPropertyMetadata(null));
            
        public RowControl() : base()
        {
            // Routing the wheel upward stops inner item content from consuming it, so an enclosing
            // scroller can scroll.
            this.PreviewMouseWheel += new MouseWheelEventHandler(RowControl_PreviewMouseWheel);
        }

        /// <summary>
        /// These state flags must be set before the hide flags; changing them later does not
        /// re-evaluate Visibility on its own.
        /// </summary>
        public bool IsLineValueSame { get; protected set; }

        public bool IsEmptyLine { get; protected set; }

        public bool IsHideWhenRowEmpty
        {
            get { return (bool)GetValue(IsHideWhenRowEmptyProperty); }
            set { SetValue(IsHideWhenRowEmptyProperty, value); }
        }

        public bool IsHideWhenRowSame
        {
            get { return (bool)GetValue(IsHideWhenRowSameProperty); }
            set { SetValue(IsHideWhenRowSameProperty, value); }
        }

        public ObservableCollection<bool> HighLightedSource
        {
            get { return (ObservableCollection<bool>)GetValue(HighLightedSourceProperty); }
            set { SetValue(HighLightedSourceProperty, value); }
        }

        /// <summary>
        /// A plain CLR property, so it cannot be the target of a binding or a style setter.
        /// </summary>
        public Style CellStyle { get; set; }

        private void RowControl_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            MouseWheelHelper.RaisetMouseWheel(sender,e);
        }

        private static object OnIsHideWhenLineEmptyChanged(DependencyObject d, object basevalue)
        {
            RowControl entity = d as RowControl;
            // Visibility is touched only for empty rows; a non-empty row keeps whatever visibility
            // it already had.
            if (entity.IsEmptyLine)
            {
                // Turns the boxed value back into a bool through its text form, "True" or "False".
                if (Boolean.Parse(basevalue.ToString()))
                {
                    entity.Visibility = Visibility.Collapsed;
                }
                else
                {
                    entity.Visibility = Visibility.Visible;
                }
            }

            return basevalue;
        }

        private static object OnIsHideWhenLineSameChanged(DependencyObject d, object basevalue)
        {
            RowControl entity = d as RowControl;
            // A row with a single item never counts as same-valued, so this flag cannot hide it.
            if (entity.IsLineValueSame && entity.Items.Count > 1)
            {
                if (Boolean.Parse(basevalue.ToString()))
                {
                    entity.Visibility = Visibility.Collapsed;
                }
                else
                {
                    entity.Visibility = Visibility.Visible;
                }
            }

            return basevalue;
        }

        /// <summary>
        /// Returns the start object itself if it is already a T, or null when no ancestor of type T
        /// exists or the input is null.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject dependencyObject)
               where T : DependencyObject
        {
            while (dependencyObject != null && !(dependencyObject is T))
                dependencyObject = System.Windows.Media.VisualTreeHelper.GetParent(dependencyObject);
            return dependencyObject as T;
        }
    }
}
