// Stand-in for the WPF Toolkit's AutoCompleteBox (System.Windows.Controls.Input.Toolkit): text, suggestions and drop-down state; draws nothing of its own.
using System.Collections;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls
{
    /// <summary>The part of the drop-down that lists the suggestions; Commit is raised when one is chosen.</summary>
    public interface ISelectionAdapter
    {
        event RoutedEventHandler Commit;
    }

    public class AutoCompleteBox : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(AutoCompleteBox), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            "IsDropDownOpen", typeof(bool), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsDropDownOpenChanged));

        private ISelectionAdapter _selectionAdapter = new ListSelectionAdapter();

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        protected internal ISelectionAdapter SelectionAdapter
        {
            get { return _selectionAdapter; }
            set { _selectionAdapter = value; }
        }

        /// <summary>Called by the owner once the suggestions are in place: the drop-down opens when there is any.</summary>
        public void PopulateComplete()
        {
            var items = ItemsSource;
            IsDropDownOpen = items != null && items.GetEnumerator().MoveNext();
        }

        protected virtual void OnDropDownOpened(RoutedPropertyChangedEventArgs<bool> e)
        {
        }

        protected virtual void OnDropDownClosed(RoutedPropertyChangedEventArgs<bool> e)
        {
        }

        private static void OnIsDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (AutoCompleteBox)d;
            var args = new RoutedPropertyChangedEventArgs<bool>((bool)e.OldValue, (bool)e.NewValue);
            if ((bool)e.NewValue)
            {
                box.OnDropDownOpened(args);
            }
            else
            {
                box.OnDropDownClosed(args);
            }
        }

        /// <summary>The default adapter; with no list drawn here nothing raises Commit.</summary>
        private sealed class ListSelectionAdapter : ISelectionAdapter
        {
            public event RoutedEventHandler Commit;
        }
    }
}
