/*
 * Rebuilds one row of cells from the items in Binding whenever the control loads or Binding is
 * set. UpdateItems walks the same enumerator three times, calling Reset before each pass. The
 * first pass compares each item's value and sets the IsEmptyLine and IsLineValueSame flags. The
 * second counts the items so that highlighting by position is used only when HighLightedSource has
 * the same length. The third clears Items and adds one templated ContrastGridCell per item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl.Primitives;
using System.Windows.Media;

namespace Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl
{
    public class TemplatedRowControl : RowControl
    {
        public TemplatedRowControl()
        {
            this.Loaded += new RoutedEventHandler(TemplatedRowControl_Loaded);
        }

        /// <summary>
        /// Rebuilds on load so cells exist even when Binding was assigned before the control
        /// entered the tree.
        /// </summary>
        void TemplatedRowControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateItems(sender as DependencyObject);
        }

        #region Dependency Properties

        public static readonly DependencyProperty BindingProperty =
            DependencyProperty.Register("Binding", typeof(IEnumerable), typeof(TemplatedRowControl), new UIPropertyMetadata(null, new PropertyChangedCallback(OnBindingPropertyChanged), new CoerceValueCallback(OnBindingValueChanged)));

        public IEnumerable Binding
        {
            get { return (IEnumerable)GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        public static readonly DependencyProperty CompareMemberPathProperty =
          DependencyProperty.Register("CompareMemberPath", typeof(string), typeof(TemplatedRowControl), new UIPropertyMetadata(null));

        public string CompareMemberPath
        {
            get { return (string)GetValue(CompareMemberPathProperty); }
            set { SetValue(CompareMemberPathProperty, value); }
        }

        public static readonly DependencyProperty CellTemplateProperty =
          DependencyProperty.Register("CellTemplate", typeof(DataTemplate), typeof(TemplatedRowControl), new UIPropertyMetadata(null));

        public DataTemplate CellTemplate
        {
            get { return (DataTemplate)GetValue(CellTemplateProperty); }
            set { SetValue(CellTemplateProperty, value); }
        }
        #endregion

        /// <summary>
        /// The sender must be a TemplatedRowControl, and the Binding's enumerator must support
        /// Reset, because every pass restarts it.
        /// </summary>
        protected void UpdateItems(DependencyObject sender)
        {
            TemplatedRowControl trc = sender as TemplatedRowControl;
            if (trc.Binding != null)
            {

                IEnumerator comparer = trc.Binding.GetEnumerator();
                int count = 0;

                trc.IsEmptyLine = true;
                //sadece ve yalnızca bir adet item varsa.
                trc.IsLineValueSame = false;
                // Collects one compared value per item, for example [5, 5] for two items whose
                // CompareMemberPath "Price" is 5.
                List<object> names = new List<object>();
                comparer.Reset();

                while (comparer.MoveNext())
                {
                    object obj = comparer.Current;
                    object name = string.Empty;
                    if (trc.CompareMemberPath != null)
                    {

                        // If an item lacks the named property, or is null, the whole item is
                        // compared instead.
                        var myPropInfo = obj == null ? null : obj.GetType().GetProperty(trc.CompareMemberPath);

                        if (myPropInfo != null)
                        {
                            name = myPropInfo.GetValue(comparer.Current, null);
                        }
                        else
                        {
                            name = obj;
                        }
                    }
                    else
                    {
                        name = obj;
                    }

                    names.Add(name);
                    // The line counts as empty only while every compared value is null.
                    if (name != null)
                    {
                        trc.IsEmptyLine = false;
                    }
                }

                // A single distinct value plus a non-null entry means all values are equal and
                // non-null. For example, [5, 5] sets the flag, but [5, 6] or [null, null] do not.
                if (names.Distinct().Count() == 1 && !trc.IsEmptyLine)
                {
                    trc.IsLineValueSame = true;
                }

                bool highLightLine = false;
                comparer.Reset();
                while (comparer.MoveNext())
                {
                    count++;
                }

                // Matching counts keep HighLightedSource[i] within range in the cell loop below.
                if (trc.HighLightedSource != null && count == trc.HighLightedSource.Count)
                {
                    highLightLine = true;
                }


                trc.Items.Clear();
                int i = 0;
                comparer.Reset();
                while (comparer.MoveNext())
                {
                    ContrastGridCell newEvent = new ContrastGridCell();
                    // These are local values, so they take precedence over any Width or Background
                    // setter in CellStyle.
                    newEvent.Width = 230;
                    newEvent.Background = Brushes.White;

                    if (CellStyle != null)
                    {
                        newEvent.Style = CellStyle;
                    }
                    newEvent.DataContext = comparer.Current;
                    newEvent.ContentTemplate = CellTemplate;

                    // Highlighting follows position: the i-th item is marked when the i-th
                    // HighLightedSource entry is true.
                    if (highLightLine && HighLightedSource[i])
                    {
                        newEvent.Background = newEvent.MinValueBackground;
                    }
                    trc.AddChild(newEvent);
                    i++;
                }
            }
        }

        /// <summary>
        /// The coerce callback also rebuilds the row, so a single assignment of Binding runs
        /// UpdateItems here and again in the changed callback.
        /// </summary>
        private static object OnBindingValueChanged(DependencyObject d, object basevalue)
        {
            TemplatedRowControl trc = d as TemplatedRowControl;
            trc.UpdateItems(trc);
            trc.UpdateLayout();
            return basevalue;
        }

        private static void OnBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TemplatedRowControl trc = d as TemplatedRowControl;
            trc.UpdateItems(trc);
            trc.UpdateLayout();
        }
    }
}
