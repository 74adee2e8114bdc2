/*
 * Lets arrow keys move focus between TextBoxes inside DataGrid rows. Setting
 * IsInputElementFocusEnabled on a DataGrid hooks its PreviewKeyDown, and the elements to visit
 * carry an InputElementFocusIndex. Up and Down move to the same-named element in the row of the
 * previous or next item, falling back to the one named by FocusWhenNotVisible when that target is
 * hidden. Left and Right move to the element tagged one less or one more in the same row, but only
 * from the start or end of the text. FindVisualChild does that index search through the row's
 * visual tree.
 */
#region Using

using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Windows.Controls;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.Infrastructure.Extensions;
using DataGrid = Microsoft.Windows.Controls.DataGrid;
using DataGridRow = Microsoft.Windows.Controls.DataGridRow;

#endregion

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class DataColumnInputElementFocusControlBehavior
    {
        #region Dependeny Properties

        /// <summary>
        /// attached property controled in the main DataGrid
        /// </summary>
        public static readonly DependencyProperty IsInputElementFocusEnabledProperty =
DependencyProperty.RegisterAttached(
                name: "IsInputElementFocusEnabled",
                propertyType: typeof(Boolean),
                ownerType: typeof(DataColumnInputElementFocusControlBehavior),
                defaultMetadata: new UIPropertyMetadata(defaultValue: false, propertyChangedCallback: IsInputElementFocusEnabledPropertyChanged));

        /// <summary>
        /// The default of -1 marks an element as not taking part: a key press whose source reads a
        /// negative index is ignored.
        /// </summary>
        public static readonly DependencyProperty InputElementFocusIndexProperty =
DependencyProperty.RegisterAttached(
                name: "InputElementFocusIndex",
                propertyType: typeof(Int32),
                ownerType: typeof(DataColumnInputElementFocusControlBehavior),
                defaultMetadata: new UIPropertyMetadata(defaultValue: -1));

        /// <summary>
        /// Name of the element to focus in the neighboring row when the same-named element there is
        /// not visible; it is read from the TextBox that currently has focus.
        /// </summary>
        public static readonly DependencyProperty FocusWhenNotVisibleProperty =
DependencyProperty.RegisterAttached(
                name: "FocusWhenNotVisible",
                propertyType: typeof(String),
                ownerType: typeof(DataColumnInputElementFocusControlBehavior),
                defaultMetadata: new UIPropertyMetadata(defaultValue: String.Empty));


        #endregion

        #region Public Methods

        public static Boolean GetIsInputElementFocusEnabled(DependencyObject obj)
        {
            return (Boolean)obj.GetValue(IsInputElementFocusEnabledProperty);
        }

        public static void SetIsInputElementFocusEnabled(DependencyObject obj, Boolean value)
        {
            obj.SetValue(IsInputElementFocusEnabledProperty, value);
        }

        /// <summary>
        /// Any exception from GetValue yields -1. For example, a null obj reads as -1 and is
        /// treated as untagged; that happens when the key came from something other than a TextBox
        /// or when a visual child is not a FrameworkElement.
        /// </summary>
        public static Int32 GetInputElementFocusIndex(DependencyObject obj)
        {
            try
            {
                return (Int32)obj.GetValue(InputElementFocusIndexProperty);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public static void SetInputElementFocusIndex(DependencyObject obj, Int32 value)
        {
            obj.SetValue(InputElementFocusIndexProperty, value);
        }

        public static String GetFocusWhenNotVisible(DependencyObject obj)
        {
            return (String)obj.GetValue(FocusWhenNotVisibleProperty);
        }

        public static void SetFocusWhenNotVisible(DependencyObject obj, String value)
        {
            obj.SetValue(FocusWhenNotVisibleProperty, value);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each time the property changes, a PreviewKeyDown handler is added to the grid; it exits
        /// at once for keys other than the four arrows and for sources that read a negative index.
        /// </summary>
        private static void IsInputElementFocusEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e1)
        {
            d.SaftyInvoke<DataGrid>((x) =>
            {
                x.PreviewKeyDown += delegate(Object _, KeyEventArgs e)
                {
                    #region Checking

                    if (e.Key != Key.Down && e.Key != Key.Up && e.Key != Key.Left && e.Key != Key.Right)
                        return;

                    // origin is null when the key came from anything other than a TextBox;
                    // GetInputElementFocusIndex then returns -1 and the handler exits below.
                    var origin = e.OriginalSource as TextBox;

                    var index = GetInputElementFocusIndex(origin);

                    if (index < 0)
                        return;

                    #endregion

                    switch (e.Key)
                    {
                        case Key.Up:
                        case Key.Down:
                            {
                                #region search for indexer

                                // Maps the current item's position to the item below or above; it
                                // is only called after the bounds checks, so i+1 and i-1 stay
                                // inside Items.
                                Func<Int32, Object> indexer = null;

                                switch (e.Key)
                                {
                                    case Key.Down:
                                        indexer += delegate(Int32 i) { return x.Items[i + 1]; };
                                        break;

                                    case Key.Up:
                                        indexer += delegate(Int32 i) { return x.Items[i - 1]; };
                                        break;
                                }

                                #endregion

                                if (origin != null)
                                {
                                    #region Search for selected item

                                    Object currentDataContext = origin.DataContext;
                                    Int32 currentIndex = x.Items.IndexOf(currentDataContext);

                                    // Example: with 5 items, Down on item 4 or Up on item 0
                                    // returns without setting Handled, so the grid's own handling
                                    // of the key still happens.
                                    if (currentIndex >= x.Items.Count - 1 && e.Key == Key.Down)
                                        return;

                                    if (currentIndex <= 0 && e.Key == Key.Up)
                                        return;

                                    #endregion

                                    #region search for item selected item

                                    // The neighbor item's row container is fetched, and its
                                    // counterpart is looked up with the current box's Name.
                                    var row = x.ItemContainerGenerator.ContainerFromItem(indexer(currentIndex)) as FrameworkElement;

                                    var input = row.FindVisualChild(origin.Name);

                                    #endregion

                                    if (input != null)
                                    {
                                        #region Set Focus

                                        // A hidden counterpart sends focus to the
                                        // FocusWhenNotVisible element instead; in either case a
                                        // TextBox reached gets its caret at the start.
                                        if (!input.IsVisible)
                                        {
                                            var element = row.FindVisualChild(GetFocusWhenNotVisible(origin));

                                            element.Focus();

                                            var textbox = element as TextBox;

                                            if (textbox != null)
                                            {
                                                textbox.Select(0, 0);

                                                // Handled is set only when focus lands in a TextBox,
                                                // so for any other target the DataGrid also
                                                // processes the arrow key.
                                                e.Handled = true;
                                            }
                                        }
                                        else
                                        {
                                            input.Focus();

                                            var textbox = input as TextBox;

                                            if (textbox != null)
                                            {
                                                textbox.Select(0, 0);

                                                e.Handled = true;
                                            }
                                        }

                                        #endregion
                                    }
                                }
                            }
                            break;

                        case Key.Left:
                        case Key.Right:
                            {
                                #region search for indexer

                                // Turns the current InputElementFocusIndex into the one to look
                                // for: Right adds one, Left subtracts one.
                                Func<Int32, Int32> indexer = null;

                                switch (e.Key)
                                {
                                    case Key.Right:
                                        indexer += delegate(Int32 i) { return i + 1; };

                                        // Right only leaves the box when the caret is at the end
                                        // or the text is empty. With text "abc", SelectionStart 1
                                        // returns so the caret moves inside the box, and
                                        // SelectionStart 3 moves on to the next element.
                                        if (origin != null && !origin.Text.IsNullOrEmpty() && origin.Text.Length > origin.SelectionStart)
                                            return;
                                        break;

                                    case Key.Left:
                                        indexer += delegate(Int32 i) { return i - 1; };

                                        // Left only leaves the box when the caret is at position
                                        // 0.
                                        if (origin != null && origin.SelectionStart != 0)
                                            return;
                                        break;
                                }

                                #endregion

                                if (origin != null)
                                {
                                    #region Search for item selected item

                                    Object currentDataContext = origin.DataContext;

                                    var row = x.ItemContainerGenerator.ContainerFromItem(currentDataContext) as DataGridRow;

                                    #endregion

                                    #region search for item selected item

                                    // Example: from a box tagged 2, Right searches the same row
                                    // for index 3 and Left for index 1.
                                    var input = FindVisualChild(row, indexer(index));

                                    #endregion

                                    if (input != null)
                                    {
                                        #region Set Focus

                                        input.Focus();

                                        var textbox = input as TextBox;

                                        if (textbox != null)
                                        {
                                            // Moving left puts the caret at the end of the
                                            // target's text and moving right puts it at the start,
                                            // so further presses keep traveling the same way
                                            // through the row.
                                            switch (e.Key)
                                            {

                                                case Key.Left:
                                                    textbox.Select(textbox.Text.Length, 0);
                                                    break;

                                                case Key.Right:
                                                    textbox.Select(0, 0);
                                                    break;
                                            }

                                            e.Handled = true;
                                        }

                                        #endregion
                                    }
                                }
                            }
                            break;
                    }
                };
            });
        }

        /// <summary>
        /// Depth-first in child order: each child is tested before its own descendants and the
        /// first match is returned. A child that is not a FrameworkElement becomes null, reads as
        /// index -1, and adds no descendants because the recursive call returns null for it.
        /// </summary>
        public static FrameworkElement FindVisualChild(FrameworkElement obj, Int32 nextElementIndex)
        {
            if (obj == null)
                return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i) as FrameworkElement;

                var index = GetInputElementFocusIndex(child);

                if (index == nextElementIndex)
                    return child;

                FrameworkElement childOfChild = FindVisualChild(child, nextElementIndex);

                if (childOfChild != null)
                    return childOfChild;
            }

            return null;
        }

        #endregion
    }
}
