/*
 * A ComboBox with two flag properties that this class only stores, a TextChanged routed event
 * raised on every Text change, and SelectedValueEx, which is kept equal to SelectedValue in both
 * directions. A binding that writes SelectedValueEx sets SelectedValue, and a user selection
 * copies SelectedValue back into SelectedValueEx. The shared _isSyncing flag stops each copy from
 * starting the other one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// ComboBox of the forms: validation switch, display-text mode (shown as plain text by its
    /// style) and SelectedValueEx, a selected value that binds two-way and follows the selection.
    /// </summary>
    public class ComboBoxEx : ComboBox, IElementValidationRule
    {
        public static readonly DependencyProperty IsEnableValidateProperty =
            DependencyProperty.Register("IsEnableValidate", typeof(bool), typeof(ComboBoxEx), new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsDisplayTextModeProperty =
            DependencyProperty.Register("IsDisplayTextMode", typeof(bool), typeof(ComboBoxEx), new UIPropertyMetadata(false));

        public static readonly DependencyProperty SelectedValueExProperty =
            DependencyProperty.Register("SelectedValueEx", typeof(object), typeof(ComboBoxEx),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedValueExChanged));

        /// <summary>
        /// Raised after Text changed, whether typed or set by a new selection.
        /// </summary>
        public static readonly RoutedEvent TextChangedEvent =
            EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ComboBoxEx));

        /// <summary>
        /// True only while one of the two copies runs. A change that arrives while it is set is not
        /// copied back.
        /// </summary>
        private bool _isSyncing;

        static ComboBoxEx()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxEx), new FrameworkPropertyMetadata(typeof(ComboBoxEx)));
            // Overriding Text's metadata adds a change callback for this class only. ComboBox's
            // own handling of Text stays in place.
            TextProperty.OverrideMetadata(typeof(ComboBoxEx), new FrameworkPropertyMetadata(OnTextPropertyChanged));
        }

        public event RoutedEventHandler TextChanged
        {
            add { AddHandler(TextChangedEvent, value); }
            remove { RemoveHandler(TextChangedEvent, value); }
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cmb = (ComboBoxEx)d;
            cmb.RaiseEvent(new RoutedEventArgs(TextChangedEvent, cmb));
        }

        public bool IsEnableValidate
        {
            get { return (bool)GetValue(IsEnableValidateProperty); }
            set { SetValue(IsEnableValidateProperty, value); }
        }

        public bool IsDisplayTextMode
        {
            get { return (bool)GetValue(IsDisplayTextModeProperty); }
            set { SetValue(IsDisplayTextModeProperty, value); }
        }

        public object SelectedValueEx
        {
            get { return GetValue(SelectedValueExProperty); }
            set { SetValue(SelectedValueExProperty, value); }
        }

        private static void OnSelectedValueExChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cmb = (ComboBoxEx)d;
            if (cmb._isSyncing) return;
            cmb._isSyncing = true;
            // Setting SelectedValue can change the selection and call OnSelectionChanged, which
            // sees _isSyncing and does not write back.
            cmb.SelectedValue = e.NewValue;
            cmb._isSyncing = false;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // The base runs first, so SelectedValue already reflects the new selection when it is
            // copied.
            base.OnSelectionChanged(e);
            if (_isSyncing) return;
            _isSyncing = true;
            // SelectedValueEx binds two-way by default, so this write reaches the bound source.
            // For example, picking an item whose value is 3 sets the source to 3.
            SelectedValueEx = SelectedValue;
            _isSyncing = false;
        }
    }
}
