// Stand-in for the WPF Toolkit's AutoCompleteBox (System.Windows.Controls.Input.Toolkit): text, suggestions and drop-down state, the Populating event; draws nothing of its own.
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

    public delegate void PopulatingEventHandler(object sender, PopulatingEventArgs e);

    /// <summary>The text the suggestions are wanted for; the owner fills them and calls PopulateComplete.</summary>
    public class PopulatingEventArgs : RoutedEventArgs
    {
        public PopulatingEventArgs(string parameter, RoutedEvent routedEvent) : base(routedEvent)
        {
            Parameter = parameter;
        }

        public string Parameter { get; private set; }

        /// <summary>
        /// Nothing in this stub reads Cancel. In the toolkit, a canceled Populating keeps the box
        /// from filtering and opening on its own until PopulateComplete is called.
        /// </summary>
        public bool Cancel { get; set; }
    }

    public class AutoCompleteBox : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public static readonly DependencyProperty MinimumPrefixLengthProperty = DependencyProperty.Register(
            "MinimumPrefixLength", typeof(int), typeof(AutoCompleteBox), new FrameworkPropertyMetadata(1));

        public static readonly RoutedEvent PopulatingEvent = EventManager.RegisterRoutedEvent(
            "Populating", RoutingStrategy.Bubble, typeof(PopulatingEventHandler), typeof(AutoCompleteBox));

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

        public int MinimumPrefixLength
        {
            get { return (int)GetValue(MinimumPrefixLengthProperty); }
            set { SetValue(MinimumPrefixLengthProperty, value); }
        }

        /// <summary>Raised when the typed text reaches MinimumPrefixLength characters.</summary>
        public event PopulatingEventHandler Populating
        {
            add { AddHandler(PopulatingEvent, value); }
            remove { RemoveHandler(PopulatingEvent, value); }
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
            // The drop-down opens whenever ItemsSource yields any item at all, because this stub
            // does no filtering against Text. The toolkit first filters ItemsSource by its
            // FilterMode.
            IsDropDownOpen = items != null && items.GetEnumerator().MoveNext();
        }

        protected virtual void OnPopulating(PopulatingEventArgs e)
        {
            RaiseEvent(e);
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (AutoCompleteBox)d;
            var text = (string)e.NewValue ?? string.Empty;
            if (box.MinimumPrefixLength >= 0 && text.Length >= box.MinimumPrefixLength)
            {
                box.OnPopulating(new PopulatingEventArgs(text, PopulatingEvent));
            }
        }

        /// <summary>
        /// The body is empty here, so no DropDownOpened event is raised. The toolkit's control
        /// raises one at this point.
        /// </summary>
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
