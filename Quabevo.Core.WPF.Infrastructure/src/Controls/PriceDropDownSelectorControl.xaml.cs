/*
 * Backs a combo box whose items are four SelectorContent values, with the same loading and
 * scrolling behaviour as the three-selector drop-down. Any selector change rebuilds the item list.
 * On load the list is rebuilt and, inside a DataGrid with a ScrollViewer ancestor, the grid's
 * wheel and the viewer's scroll events are hooked. Those handlers find PART_Popup by name on each
 * call and only act while it is open. SelectedContent is a plain decimal property that this class
 * never writes.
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
    /// Interaction logic for PriceDropDownSelectorControl.xaml
    /// </summary>
    public partial class PriceDropDownSelectorControl : UserControl
    {
        /// <summary>
        /// All four selector properties share OnSelectorChanged, so any new value, including null,
        /// rebuilds the items.
        /// </summary>
        public static readonly DependencyProperty Selector1Property =
           DependencyProperty.Register(
          "Selector1",
          typeof(SelectorContent), typeof(PriceDropDownSelectorControl),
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
           typeof(SelectorContent), typeof(PriceDropDownSelectorControl),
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
           typeof(SelectorContent), typeof(PriceDropDownSelectorControl),
           new UIPropertyMetadata(null, OnSelectorChanged));

        public SelectorContent Selector3
        {
            get { return (SelectorContent)GetValue(Selector3Property); }
            set
            {
                SetValue(Selector3Property, value);
            }
        }

        public static readonly DependencyProperty Selector4Property =
         DependencyProperty.Register(
        "Selector4",
        typeof(SelectorContent), typeof(PriceDropDownSelectorControl),
        new UIPropertyMetadata(null, OnSelectorChanged));

        public SelectorContent Selector4
        {
            get { return (SelectorContent)GetValue(Selector4Property); }
            set
            {
                SetValue(Selector4Property, value);
            }
        }

        /// <summary>
        /// The rebuild reads all four selectors, not only the changed one; an owner of another type
        /// is ignored.
        /// </summary>
        private static void OnSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var selectorControl = d as PriceDropDownSelectorControl;
            if (selectorControl != null)
            {
                selectorControl.InitialDataSource();
            }
        }

        /// <summary>
        /// Registered without metadata, so it starts as null.
        /// </summary>
        public static readonly DependencyProperty SelectedContentProperty =
           DependencyProperty.Register(
           "SelectedContent", typeof(decimal?), typeof(PriceDropDownSelectorControl));

        public decimal? SelectedContent
        {
            get { return (decimal?)GetValue(SelectedContentProperty); }
            set
            {
                SetValue(SelectedContentProperty, value);
            }
        }

        /// <summary>
        /// True when any of the four selectors exists with a BodyDecimal; for example only
        /// Selector4 with 9.99 gives true, while four nulls or header-only selectors give false.
        /// </summary>
        public bool IsDropDownAvailble
        {
            get
            {
                if ((Selector1 != null && Selector1.BodyDecimal != null) ||
                     (Selector2 != null && Selector2.BodyDecimal != null) ||
                      (Selector3 != null && Selector3.BodyDecimal != null) ||
                       (Selector4 != null && Selector4.BodyDecimal != null))
                {
                    return true;
                }

                return false;
            }
        }
        public PriceDropDownSelectorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the items first, then tries to hook the surrounding grid.
        /// </summary>
        private void DropDownSelectorControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            InitialDataSource();
            AttachMouseWheelEvent();
        }

        public void InitialDataSource()
        {
            // The capacity of 3 is only a starting size; the fourth Add grows the list, so it
            // always holds four entries, nulls included, in selector order.
            IList selectors = new ArrayList(3);
            selectors.Add(Selector1);
            selectors.Add(Selector2);
            selectors.Add(Selector3);
            selectors.Add(Selector4);

            SelectorComboBox.ItemsSource = selectors;
        }

        /// <summary>
        /// Hooks nothing unless a DataGrid ancestor and a ScrollViewer above that grid are both
        /// found.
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
        /// While the popup is open the wheel event is marked handled so elements further along its
        /// route ignore it.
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
        /// Reflection reaches Popup's non-public UpdatePosition so an open drop-down is placed
        /// again after scrolling; the method is looked up on every scroll event.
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
        /// Opens the list on a left-button release from the combo box itself, and only when at
        /// least one selector holds a value.
        /// </summary>
        private void SelectorComboBox_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is ComboBox && IsDropDownAvailble)
            {
                SelectorComboBox.IsDropDownOpen = true;
            }
        }

        /// <summary>
        /// Depth-first, first-match search by Name below root; root is not tested, a match deep in
        /// an earlier child wins over one in a later child, and null means no match.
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
    }
}
