/*
 * Builds one row of a contrast grid from a collection of strings. Each string becomes a
 * fixed-width cell, and the row records whether all its values are blank or all identical. The row
 * is rebuilt when the control loads and whenever Binding is set or coerced, and each rebuild
 * replaces all the row's items. An optional list of highlight flags is used only when it has
 * exactly one flag per string.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl.Primitives;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Linq;
namespace Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl
{
    public class TextRowControl : RowControl
    {

        /// <summary>
        /// Rebuilding on Loaded picks up a CellStyle or HighLightedSource that was assigned after
        /// Binding but before the control entered the tree.
        /// </summary>
        public TextRowControl()
        {
            this.Loaded += new RoutedEventHandler(TextRowControl_Loaded);

        }

        void TextRowControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateItems(sender as DependencyObject);
        }

        /// <summary>
        /// The work is done in the coerce callback and again once a new value is stored, so the row
        /// rebuilds every time the value is set or coerced, not only when it changes.
        /// </summary>
        public static readonly DependencyProperty BindingProperty = DependencyProperty.Register("Binding", typeof(ObservableCollection<string>), typeof(TextRowControl), new UIPropertyMetadata(null, new PropertyChangedCallback(OnBindingPropertyChanged), new CoerceValueCallback(OnBindingValueChanged)));

        public ObservableCollection<string> Binding
        {
            get
            {
                return (ObservableCollection<string>)GetValue(BindingProperty);
            }
            set
            {
                SetValue(BindingProperty, value);
            }
        }

        /// <summary>
        /// Runs the same rebuild and layout pass as the changed callback, then returns the value
        /// untouched, so coercion never alters what is stored.
        /// </summary>
        private static object OnBindingValueChanged(DependencyObject d, object basevalue)
        {
            TextRowControl rowControl = d as TextRowControl;


            rowControl.UpdateItems(rowControl);

            rowControl.UpdateLayout();

            return basevalue;

        }

        private static void OnBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextRowControl rowControl = d as TextRowControl;
            rowControl.UpdateItems(rowControl);
            rowControl.UpdateLayout();
        }

        /// <summary>
        /// Rebuilds the row from the Binding of sender. A null sender or a null Binding leaves the
        /// existing cells and flags as they are.
        /// </summary>
        protected void UpdateItems(DependencyObject sender)
        {
            if (sender == null)
            {
                return;
            }

            TextRowControl rowControl = sender as TextRowControl;

            if (rowControl.Binding != null)
            {
                // The flags start as "empty, not same" and are corrected below. For example, {"",
                // null} stays empty; {"a","a"} is not empty and has one distinct value, so it is
                // same; {"a",""} has two distinct values, so it is not same.
                rowControl.IsEmptyLine = true;
                rowControl.IsLineValueSame = false;

                if (rowControl.Binding != null)
                {
                    foreach (string row in rowControl.Binding)
                    {
                        if (!string.IsNullOrEmpty(row))
                        {
                            rowControl.IsEmptyLine = false;
                            break;
                        }
                    }
                    if (rowControl.Binding.Distinct().Count() == 1 && !rowControl.IsEmptyLine)
                    {
                        rowControl.IsLineValueSame = true;
                    }
                }


                bool isHighLightedRow = false;


                int itemsSourceLength = rowControl.Binding.Count;
                // Highlighting is all-or-nothing. With 3 strings and 2 flags no cell is
                // highlighted, because indexing the flags by column would run past their end.
                if (rowControl.HighLightedSource != null && itemsSourceLength == rowControl.HighLightedSource.Count)
                {
                    isHighLightedRow = true;
                }

                rowControl.Items.Clear();
                for (int col = 0; col < itemsSourceLength; ++col)
                {

                    ContrastGridCell cell = new ContrastGridCell();
                    // Width and a white Background are set as local values before the style, so a
                    // style setter for either does not override them. A highlight replaces the
                    // background afterwards.
                    cell.Width = 230;
                    cell.Background = Brushes.White;
                    if (rowControl.CellStyle != null)
                    {
                        cell.Style = rowControl.CellStyle;
                    }

                    cell.Content = rowControl.Binding[col];

                    if (isHighLightedRow && rowControl.HighLightedSource[col])
                    {
                        cell.Background = cell.MinValueBackground;
                    }

                    rowControl.AddChild(cell);

                }
            }

        }

    }
}
