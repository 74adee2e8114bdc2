/*
 * Backs a combo box whose items are the three SelectorContent values and turns its text into the
 * decimal SelectedContent. Setting any selector rebuilds the item list. On load the list is built
 * again and, when the control sits inside a DataGrid that has a ScrollViewer ancestor, the grid's
 * wheel event and the viewer's scroll event are hooked. Those two handlers find the combo box's
 * PART_Popup through GetVisualChildByName on every call and act only while it is open.
 */
using System.Collections;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Quabevo.Core.WPF.Common.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// Interaction logic for DropDownSelectorControl.xaml
    /// </summary>
    public partial class DropDownSelectorControl : UserControl
    {
        /// <summary>
        /// All three selector properties share OnSelectorChanged, so any new value, null included,
        /// rebuilds the combo box items.
        /// </summary>
        public static readonly DependencyProperty Selector1Property =
           DependencyProperty.Register(
          "Selector1",
          typeof(SelectorContent), typeof(DropDownSelectorControl),
          new UIPropertyMetadata(null, OnSelectorChanged));

        public SelectorContent Selector1
        {
            get { return (SelectorContent)GetValue(Selector1Property); }
            set
            {
                SetValue(Selector1Property, value);

            }
        }

        public static readonly DependencyProperty Selector2Property =
            DependencyProperty.Register(
           "Selector2",
           typeof(SelectorContent), typeof(DropDownSelectorControl),
           new UIPropertyMetadata(null, OnSelectorChanged));

        public SelectorContent Selector2
        {
            get { return (SelectorContent)GetValue(Selector2Property); }
            set
            {
                SetValue(Selector2Property, value);
            }
        }

        public static readonly DependencyProperty Selector3Property =
            DependencyProperty.Register(
           "Selector3",
           typeof(SelectorContent), typeof(DropDownSelectorControl),
           new UIPropertyMetadata(null, OnSelectorChanged));

        public SelectorContent Selector3
        {
            get { return (SelectorContent)GetValue(Selector3Property); }
            set
            {
                SetValue(Selector3Property, value);
            }
        }

        /// <summary>
        /// The rebuild reads the current values of all three selectors, not only the one that
        /// changed; an owner of another type is ignored by the cast.
        /// </summary>
        private static void OnSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var selectorControl = d as DropDownSelectorControl;
            if (selectorControl != null)
            {
                selectorControl.InitialDataSource();
            }
        }

        public static readonly DependencyProperty SelectedContentProperty =
           DependencyProperty.Register(
           "SelectedContent", typeof(decimal?), typeof(DropDownSelectorControl));

        public decimal? SelectedContent
        {
            get { return (decimal?)GetValue(SelectedContentProperty); }
            set
            {
                SetValue(SelectedContentProperty, value);
            }
        }

        /// <summary>
        /// True when at least one selector exists and carries a BodyDecimal; headers alone do not
        /// count. For example, only Selector2 set with BodyDecimal 5 gives true, while three nulls
        /// give false.
        /// </summary>
        public bool IsDropDownAvailble
        {
            get
            {
                if ((Selector1 != null && Selector1.BodyDecimal != null) ||
                     (Selector2 != null && Selector2.BodyDecimal != null) ||
                      (Selector3 != null && Selector3.BodyDecimal != null))
                {
                    return true;
                }

                return false;
            }
        }
        public DropDownSelectorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the items from the current selectors first, then tries to hook the surrounding
        /// grid; outside a grid only the item list is set.
        /// </summary>
        private void DropDownSelectorControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            InitialDataSource();
            AttachMouseWheelEvent();
        }

        public void InitialDataSource()
        {
            // Unset selectors are added as null entries, so the list always holds three items in
            // selector order.
            IList selectors = new ArrayList(3);
            selectors.Add(Selector1);
            selectors.Add(Selector2);
            selectors.Add(Selector3);

            SelectorComboBox.ItemsSource = selectors;
        }

        /// <summary>
        /// Both lookups must succeed before either handler is attached; without a DataGrid
        /// ancestor, or a ScrollViewer above that grid, nothing is hooked.
        /// </summary>
        private void AttachMouseWheelEvent()
        {
            var dataGrid = SelectorComboBox.FindAncestor<Microsoft.Windows.Controls.DataGrid>();
            if (dataGrid == null) return;

            var scrollViewer = dataGrid.FindAncestor<ScrollViewer>();
            if (scrollViewer == null) return;

            scrollViewer.ScrollChanged += scrollViewer_ScrollChanged;
            dataGrid.MouseWheel += dataGrid_MouseWheel;
        }

        /// <summary>
        /// While the drop-down popup is open the wheel event is marked handled, so elements further
        /// along its route do not act on it; a closed popup lets it pass.
        /// </summary>
        private void dataGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var popupShow = GetVisualChildByName(SelectorComboBox, "PART_Popup");
            var popup = popupShow as Popup;

            if (popup != null && popup.IsOpen)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Popup's non-public UpdatePosition is called through reflection so an open drop-down is
        /// placed again next to the combo box after the viewer scrolls.
        /// </summary>
        private void scrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            MethodInfo methodInfo = typeof(Popup).GetMethod("UpdatePosition",
                BindingFlags.NonPublic | BindingFlags.Instance);

            var popupShow = GetVisualChildByName(SelectorComboBox, "PART_Popup");
            var popup = popupShow as Popup;

            if (popup != null && popup.IsOpen)
            {
                methodInfo.Invoke(popup, null);
            }
        }

        /// <summary>
        /// Opens the list on a left-button release only when the source is the combo box itself and
        /// some selector holds a value.
        /// </summary>
        private void SelectorComboBox_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is ComboBox && IsDropDownAvailble)
            {
                SelectorComboBox.IsDropDownOpen = true;
            }
        }

        /// <summary>
        /// Depth-first search below root returning the first element whose Name matches; root
        /// itself is not tested, and a match deep in an earlier child wins over one in a later
        /// child. Null means no match.
        /// </summary>
        public static DependencyObject GetVisualChildByName(DependencyObject root, string strNameToFind)
        {
            int intChildrenCount = VisualTreeHelper.GetChildrenCount(root);

            for (int intChildCounter = 0; intChildCounter < intChildrenCount; intChildCounter++)
            {
                //check each child in turn
                DependencyObject objChild = VisualTreeHelper.GetChild(root, intChildCounter);

                //and only return when we find the right one
                if (objChild.GetValue(FrameworkElement.NameProperty).ToString() == strNameToFind)
                {
                    return objChild;
                }

                //if the child wasn't the right one, go through that element's descendants
                DependencyObject objDescendent = GetVisualChildByName(objChild, strNameToFind);
                if (objDescendent != null)
                {
                    return objDescendent;
                }
            }

            //after going through all descendents, return null if we didn't find the right one
            return null;
        }

        private void SelectorComboBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            // With no selection the text is left as it is.
            if (SelectorComboBox.SelectedValue != null)
                SelectorComboBox.Text = SelectorComboBox.SelectedValue.ToString();
        }

        /// <summary>
        /// TryParse uses the current culture and leaves 0 on failure, so text such as "abc" sets
        /// SelectedContent to 0 while "12.5" sets 12.5; after this runs the value is never null.
        /// </summary>
        private void SelectorComboBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            decimal testnumber;
            decimal.TryParse(SelectorComboBox.Text, out testnumber);
            SelectedContent = testnumber;
        }

        /// <summary>
        /// Finds the editable text part by name and, only when it is a TextBoxEx, subscribes a
        /// handler that parses its text into SelectedContent the same way as the combo box handler.
        /// </summary>
        private void AttachTextChangedEvent()
        {
            var popup = GetVisualChildByName(SelectorComboBox, "PART_EditableTextBox");
            var PART_EditableTextBox = popup as TextBoxEx;

            if (PART_EditableTextBox != null)
            {
                PART_EditableTextBox.TextChanged += (sender, e) =>
                {
                    decimal testnumber;
                    decimal.TryParse(PART_EditableTextBox.Text, out testnumber);
                    SelectedContent = testnumber;
                };
            }

        }

        private void AttachLocationChangedEvent()
        {
        }
    }
}
