/*
 * Extends an autocomplete box with a drop-down toggle button, a bubbling ChangeSelectedItem routed
 * event, and its own mouse and keyboard handling. Applying the template wires PART_ToggleButton to
 * a handler that focuses the text box and captures the mouse for the control's subtree. While
 * capture holds, OnPreviewMouseDown closes the drop-down on a press that hits neither the control
 * nor its Selector. Return with nothing selected first reaches the selection adapter as a Down
 * key, and wheel events stop at this control.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    [TemplatePart(Name = "PART_ToggleButton", Type = typeof(ToggleButton))]
    public class GridAutoCompleteBox : OriginAutoCompleteBox
    {
        #region Dependency Property

        public static readonly DependencyProperty ListBoxStyleProperty =
            DependencyProperty.Register("ListBoxStyle", typeof(Style), typeof(GridAutoCompleteBox), new PropertyMetadata((Style)null));

        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register(
                "MaxLength",
                typeof(double),
                typeof(GridAutoCompleteBox),
                new UIPropertyMetadata(double.PositiveInfinity));
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register(
                "Watermark",
                typeof(string),
                typeof(GridAutoCompleteBox),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty TextBoxThicknessProperty =
            DependencyProperty.Register(
                "TextBoxThickness",
                typeof(Thickness),
                typeof(GridAutoCompleteBox),
                new UIPropertyMetadata(new Thickness(1, 1, 1, 1)));
        #endregion

        #region Property
        public Style ListBoxStyle
        {
            get
            {
                return GetValue(ItemContainerStyleProperty) as Style;
            }
            set
            {
                SetValue(ItemContainerStyleProperty, value);
            }
        }

        public double MaxLength
        {
            get
            {
                return (double)GetValue(MaxLengthProperty);
            }

            set
            {
                SetValue(MaxLengthProperty, value);
            }
        }

        public string Watermark
        {
            get
            {
                return (string)GetValue(WatermarkProperty);
            }

            set
            {
                SetValue(WatermarkProperty, value);
            }
        }

        public Thickness TextBoxThickness
        {
            get
            {
                return (Thickness)GetValue(TextBoxThicknessProperty);
            }

            set
            {
                SetValue(TextBoxThicknessProperty, value);
            }
        }

        /// <summary>
        /// Swapping buttons first unhooks the click handler from the old one, so re-applying a
        /// template neither leaves a stale button wired nor adds a second handler to the same
        /// button.
        /// </summary>
        public ToggleButton DropDownButton
        {
            get
            {
                return _toggleButton;
            }
            set
            {
                if (_toggleButton != null)
                {
                    _toggleButton.Click -= this.OnDropDownButtonClick;
                }
                _toggleButton = value;
                if (_toggleButton != null)
                {
                    _toggleButton.Click += this.OnDropDownButtonClick;
                }
            }
        }
        #endregion 

        #region Event
        public event ChangeSelectedItemEventHandler ChangeSelectedItem
        {
            add
            {
                // AddHandler stores the delegate in the routed-event system under
                // ChangeSelectedItemEvent instead of a delegate field, so handlers on ancestor
                // elements also receive the event as it bubbles.
                AddHandler(ChangeSelectedItemEvent, value);
            }
            remove
            {
                RemoveHandler(ChangeSelectedItemEvent, value);
            }
        }
        #endregion

        #region Event raising
        protected virtual void OnChangeSelectedItem(ChangeSelectedItemEventArgs e)
        {
            base.RaiseEvent(e);
        }
        #endregion

        #region Methods
        public void ChangeCurrentItem(object itemTobeChanged)
        {
            // Nothing is raised while the inherited _isSelectionInProgress flag is set, so an item
            // change requested during a selection produces no ChangeSelectedItem event.
            if (!this._isSelectionInProgress)
            {
                this.OnChangeSelectedItem(new ChangeSelectedItemEventArgs(ChangeSelectedItemEvent, itemTobeChanged));
            }
        }

        public void SelectItem(object itemTobeSelected)
        {
            // Raises the base SelectionCompletedEvent for the given item directly, without the
            // in-progress check that ChangeCurrentItem applies.
            this.OnSelectionCompleted(new SelectionCompletedEventArgs(OriginAutoCompleteBox.SelectionCompletedEvent, itemTobeSelected));
        }
        #endregion

        #region Events hanlder
        private void OnDropDownButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.TextBox != null)
            {
                this.TextBox.Focus();
                // SubTree capture routes mouse input from anywhere to this control or its
                // descendants, which is what lets OnPreviewMouseDown see presses outside the
                // drop-down and close it.
                Mouse.Capture(this, CaptureMode.SubTree);
                Console.WriteLine("DropDownButtonClicked");
            }
        }
        #endregion
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // On Enter with no selected item, a synthetic Down key with the same device, source
            // and timestamp goes to the selection adapter first, as if the user had arrowed into
            // the list; the base class then handles the original Return.
            if (e.Key == Key.Return && SelectionAdapter.SelectedItem == null)
            {
                KeyEventArgs args = new KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Down);
                args.RoutedEvent = e.RoutedEvent;
                SelectionAdapter.HandleKeyDown(args);
            }
            base.OnKeyDown(e);
        }

       
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // A template without a ToggleButton named PART_ToggleButton leaves DropDownButton
            // null, and no click handler is attached.
            this.DropDownButton = this.GetTemplateChild(ElementToggleButton) as ToggleButton;
        }
        protected override void OnTextChanged(RoutedEventArgs e)
        {
            // ShowThreshold is reset to -1 on every text change, before the base class processes
            // the new text.
            this.ShowThreshold = -1;
            base.OnTextChanged(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            // Marking the event handled after base processing stops it from bubbling on to
            // ancestor elements.
            e.Handled = true;
        }

        protected override void OnGotMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            Console.WriteLine("MouseCapture:True");
        }
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            Console.WriteLine("MouseCapture:false");
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            // Without a Selector part in the template, the press gets only the base handling.
            Selector s = GetTemplateChild("Selector") as Selector;
            if (s == null)
            {
                return;
            }

            IInputElement controlHitTest = s.InputHitTest(e.GetPosition(s));
            Console.WriteLine(string.Format("controlHitTest:{0}", controlHitTest));

            IInputElement selfHitTest = this.InputHitTest(e.GetPosition(this));
            Console.WriteLine(string.Format("selfHitTest:{0}", selfHitTest));

            // Under capture the press arrives here even when it lands elsewhere. Both hit tests
            // come back null when it falls outside the list and outside the control, and only then
            // are capture released and the drop-down closed.
            if (controlHitTest == null && selfHitTest == null)
            {
                Mouse.Capture(null);
                Console.WriteLine("PreviewMouseDown,Mouse.Capture(null)");
                this.IsDropDownOpen = false;
            }
        }
        private const string ElementListBoxStyle = "ListBoxStyle";
        private const string ElementToggleButton = "PART_ToggleButton";
        private ToggleButton _toggleButton;

        public static readonly RoutedEvent ChangeSelectedItemEvent = EventManager.RegisterRoutedEvent(
                "ChangeSelectedItem",
                RoutingStrategy.Bubble,
                typeof(ChangeSelectedItemEventHandler),
                typeof(GridAutoCompleteBox));
    }

    public class ChangeSelectedItemEventArgs : RoutedEventArgs
    {
        public object ChangedItem;

        public ChangeSelectedItemEventArgs(RoutedEvent id, object changedItem)
        {
            // RaiseEvent needs RoutedEvent set to know which event to route; ChangedItem carries
            // the item passed to ChangeCurrentItem.
            this.RoutedEvent = id;
            this.ChangedItem = changedItem;
        }
    }
}
