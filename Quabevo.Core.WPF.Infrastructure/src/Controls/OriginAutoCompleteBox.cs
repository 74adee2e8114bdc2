/*
 * Builds an auto-complete box from template parts. Text and the template's TextBox copy changes to
 * each other, and the inequality checks stop the copying from looping. Every change to Text or
 * ItemsSource recomputes IsDropDownOpen from two facts: whether ItemsSource has an item, and how
 * the text length compares with ShowThreshold. While the drop-down is open, OriginSelectionAdapter
 * gets keys first; it moves the highlight in the Selector and reports Commit or Cancel. A commit,
 * by Return or by a click on a selected item, sets SelectedItem, closes the drop-down and raises
 * SelectionCompleted. _isSelectionInProgress stops a commit from reopening the list.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// Handler of ChangeSelectedItem on a GridAutoCompleteBox.
    /// </summary>
    public delegate void ChangeSelectedItemEventHandler(object sender, ChangeSelectedItemEventArgs e);

    /// <summary>
    /// Handler of SelectionCompleted on an OriginAutoCompleteBox.
    /// </summary>
    public delegate void SelectionCompletedEventHandler(object sender, SelectionCompletedEventArgs e);

    /// <summary>
    /// The item the user picked from the suggestions.
    /// </summary>
    public class SelectionCompletedEventArgs : RoutedEventArgs
    {
        public SelectionCompletedEventArgs(RoutedEvent routedEvent, object selectedItem)
            : base(routedEvent)
        {
            // Set only here, so handlers can read the picked item but cannot replace it.
            SelectedItem = selectedItem;
        }

        public object SelectedItem { get; private set; }
    }

    /// <summary>
    /// Drives the template's suggestion list ("Selector" part) from the keyboard: Up/Down move
    /// the highlight, Return commits it and Escape cancels.
    /// </summary>
    public class OriginSelectionAdapter
    {
        /// <summary>
        /// The template's Selector. The adapter changes its SelectedIndex and SelectedItem
        /// directly, so the highlight is the selector's own selection.
        /// </summary>
        private readonly Selector _selector;

        public OriginSelectionAdapter(Selector selector)
        {
            _selector = selector;
            // Releasing the left button over the list commits the item that is selected at that
            // moment. With no selection, nothing is raised.
            _selector.PreviewMouseLeftButtonUp += (s, e) =>
            {
                if (_selector.SelectedItem != null) OnCommit();
            };
        }

        public event RoutedEventHandler Commit;

        public event RoutedEventHandler Cancel;

        public object SelectedItem
        {
            get { return _selector.SelectedItem; }
            set { _selector.SelectedItem = value; }
        }

        public IEnumerable ItemsSource
        {
            get { return _selector.ItemsSource; }
            set { _selector.ItemsSource = value; }
        }

        /// <summary>
        /// Handles only the four keys below and marks them handled. Other keys stay unhandled, so
        /// the owner's base OnKeyDown still receives them.
        /// </summary>
        public void HandleKeyDown(KeyEventArgs e)
        {
            var count = _selector.Items.Count;
            switch (e.Key)
            {
                case Key.Down:
                    // Down stops at the last item, and from no highlight (-1) it goes to index 0.
                    // With 3 items, index 2 stays 2.
                    if (count > 0) _selector.SelectedIndex = Math.Min(_selector.SelectedIndex + 1, count - 1);
                    e.Handled = true;
                    break;
                case Key.Up:
                    // Up stops at -1 instead of wrapping, so from index 0 the highlight is
                    // cleared.
                    if (count > 0) _selector.SelectedIndex = Math.Max(_selector.SelectedIndex - 1, -1);
                    e.Handled = true;
                    break;
                // Raises Commit even when nothing is highlighted. The owner's CommitSelection then
                // ignores the null item and leaves the drop-down open.
                case Key.Return:
                    OnCommit();
                    e.Handled = true;
                    break;
                // Raises only Cancel. The owner closes the drop-down and leaves Text and
                // SelectedItem as they were.
                case Key.Escape:
                    if (Cancel != null) Cancel(this, new RoutedEventArgs());
                    e.Handled = true;
                    break;
            }
        }

        private void OnCommit()
        {
            if (Commit != null) Commit(this, new RoutedEventArgs());
        }
    }

    /// <summary>
    /// Text box with a drop-down of suggestions. The owner fills ItemsSource (for example from a
    /// search on the typed Text); picking a suggestion sets SelectedItem and raises
    /// SelectionCompleted. Template parts: "Text" (TextBox), "Selector" (Selector), "Popup".
    /// </summary>
    [TemplatePart(Name = ElementTextBox, Type = typeof(TextBox))]
    [TemplatePart(Name = ElementSelector, Type = typeof(Selector))]
    [TemplatePart(Name = ElementPopup, Type = typeof(Popup))]
    public class OriginAutoCompleteBox : Control
    {
        /// <summary>
        /// These names must match the part names in the control template, since parts are found by
        /// name.
        /// </summary>
        private const string ElementTextBox = "Text";
        private const string ElementSelector = "Selector";
        private const string ElementPopup = "Popup";

        /// <summary>
        /// Binds two-way by default, so typing reaches the bound source. The default is an empty
        /// string, not null.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(OriginAutoCompleteBox),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextPropertyChanged));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(OriginAutoCompleteBox),
                new UIPropertyMetadata(null, OnItemsSourceChanged));

        /// <summary>
        /// Changes only through a completed selection or through the owner. Editing Text afterwards
        /// does not clear it.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(OriginAutoCompleteBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// UpdateDropDown computes it, and both a completed selection and Escape set it to false.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(OriginAutoCompleteBox), new UIPropertyMetadata(false));

        /// <summary>
        /// Only stored here. It takes effect only where the template passes it on.
        /// </summary>
        public static readonly DependencyProperty ItemContainerStyleProperty =
            DependencyProperty.Register("ItemContainerStyle", typeof(Style), typeof(OriginAutoCompleteBox), new UIPropertyMetadata(null));

        /// <summary>
        /// Only stored here, like ItemContainerStyle. The template decides where it is applied.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(OriginAutoCompleteBox), new UIPropertyMetadata(null));

        /// <summary>
        /// Least number of typed characters that opens the drop-down; a negative value opens it
        /// whenever there are suggestions.
        /// </summary>
        public static readonly DependencyProperty ShowThresholdProperty =
            DependencyProperty.Register("ShowThreshold", typeof(int), typeof(OriginAutoCompleteBox), new UIPropertyMetadata(1));

        /// <summary>
        /// Bubbles, so a container can handle completions from several boxes.
        /// </summary>
        public static readonly RoutedEvent SelectionCompletedEvent =
            EventManager.RegisterRoutedEvent("SelectionCompleted", RoutingStrategy.Bubble, typeof(SelectionCompletedEventHandler), typeof(OriginAutoCompleteBox));

        /// <summary>
        /// Raised from the Text property callback, so it also fires when a binding or code sets
        /// Text, not only when the user types.
        /// </summary>
        public static readonly RoutedEvent TextChangedEvent =
            EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OriginAutoCompleteBox));

        /// <summary>
        /// True while a picked suggestion is being written into Text and SelectedItem.
        /// </summary>
        protected bool _isSelectionInProgress;

        /// <summary>
        /// Null until OnApplyTemplate finds a TextBox part. Code outside that box's own handler
        /// checks for null first.
        /// </summary>
        private TextBox _textBox;
        /// <summary>
        /// Rebuilt on each template apply. It stays null when the template has no Selector, and
        /// then keys go straight to base handling.
        /// </summary>
        private OriginSelectionAdapter _selectionAdapter;

        static OriginAutoCompleteBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OriginAutoCompleteBox), new FrameworkPropertyMetadata(typeof(OriginAutoCompleteBox)));
        }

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

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        public Style ItemContainerStyle
        {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public int ShowThreshold
        {
            get { return (int)GetValue(ShowThresholdProperty); }
            set { SetValue(ShowThresholdProperty, value); }
        }

        /// <summary>
        /// The template's text box ("Text" part), or null before the template is applied.
        /// </summary>
        public TextBox TextBox
        {
            get { return _textBox; }
        }

        /// <summary>
        /// Adapter over the template's suggestion list, or null when the template has none.
        /// </summary>
        protected OriginSelectionAdapter SelectionAdapter
        {
            get { return _selectionAdapter; }
        }

        public event SelectionCompletedEventHandler SelectionCompleted
        {
            add { AddHandler(SelectionCompletedEvent, value); }
            remove { RemoveHandler(SelectionCompletedEvent, value); }
        }

        public event RoutedEventHandler TextChanged
        {
            add { AddHandler(TextChangedEvent, value); }
            remove { RemoveHandler(TextChangedEvent, value); }
        }

        public override void OnApplyTemplate()
        {
            // Unhooks the previous template's TextBox first, so an old box cannot keep pushing
            // text into this control.
            if (_textBox != null) _textBox.TextChanged -= OnTextBoxTextChanged;
            base.OnApplyTemplate();
            _textBox = GetTemplateChild(ElementTextBox) as TextBox;
            if (_textBox != null)
            {
                // Copies Text into the new box before subscribing, so this first assignment does
                // not call OnTextBoxTextChanged.
                _textBox.Text = Text;
                _textBox.TextChanged += OnTextBoxTextChanged;
            }
            var selector = GetTemplateChild(ElementSelector) as Selector;
            _selectionAdapter = selector == null ? null : new OriginSelectionAdapter(selector);
            if (_selectionAdapter != null)
            {
                // Passes the current ItemsSource on, because OnItemsSourceChanged forwards only
                // later changes.
                _selectionAdapter.ItemsSource = ItemsSource;
                // Reads the adapter's SelectedItem when the commit happens. CommitSelection drops
                // a null item.
                _selectionAdapter.Commit += (s, e) => CommitSelection(_selectionAdapter.SelectedItem);
                _selectionAdapter.Cancel += (s, e) => IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// Raises SelectionCompleted for the item: it becomes SelectedItem, its text goes into the
        /// box and the drop-down closes.
        /// </summary>
        protected virtual void OnSelectionCompleted(SelectionCompletedEventArgs e)
        {
            // While this is set, the Text and ItemsSource callbacks skip UpdateDropDown. A handler
            // or binding that writes the chosen item's text into Text therefore does not reopen
            // the drop-down.
            _isSelectionInProgress = true;
            try
            {
                SelectedItem = e.SelectedItem;
                // Closed before the event is raised, so handlers already see the drop-down closed.
                IsDropDownOpen = false;
                RaiseEvent(e);
            }
            finally
            {
                // Reset in finally, so an exception in a handler does not leave UpdateDropDown
                // switched off for good.
                _isSelectionInProgress = false;
            }
        }

        protected virtual void OnTextChanged(RoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The adapter sees keys only while the drop-down is open. When it is closed, Up, Down,
            // Return and Escape all reach the base.
            if (IsDropDownOpen && _selectionAdapter != null)
            {
                _selectionAdapter.HandleKeyDown(e);
            }
            // Keys that the adapter marked as handled are not passed on to the base.
            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }

        private void CommitSelection(object item)
        {
            // A Return press with no highlight gives null here and is ignored.
            if (item == null) return;
            OnSelectionCompleted(new SelectionCompletedEventArgs(SelectionCompletedEvent, item));
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // The comparison stops the loop: OnTextPropertyChanged writes back into the box only
            // when the two texts differ.
            if (Text != _textBox.Text) Text = _textBox.Text;
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (OriginAutoCompleteBox)d;
            // Null Text is shown as an empty box.
            var text = (string)e.NewValue ?? string.Empty;
            if (box._textBox != null && box._textBox.Text != text) box._textBox.Text = text;
            // TextChanged is raised on every Text change, even during a selection, and before the
            // drop-down is updated.
            box.OnTextChanged(new RoutedEventArgs(TextChangedEvent, box));
            if (!box._isSelectionInProgress) box.UpdateDropDown();
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (OriginAutoCompleteBox)d;
            // ItemsSource reaches the list only through the adapter. Before the template is
            // applied, OnApplyTemplate copies it later.
            if (box._selectionAdapter != null) box._selectionAdapter.ItemsSource = (IEnumerable)e.NewValue;
            if (!box._isSelectionInProgress) box.UpdateDropDown();
        }

        private void UpdateDropDown()
        {
            var text = Text ?? string.Empty;
            // Reads only the first element, so a large or lazily built sequence is not walked in
            // full.
            var hasItems = ItemsSource != null && ItemsSource.GetEnumerator().MoveNext();
            // With the default ShowThreshold of 1 and two suggestions, the text "a" opens the
            // drop-down and empty text closes it. A ShowThreshold of 0 or -1 opens it for any text
            // when suggestions exist. A null or empty ItemsSource always closes it.
            IsDropDownOpen = hasItems && (ShowThreshold < 0 || text.Length >= ShowThreshold);
        }
    }
}
