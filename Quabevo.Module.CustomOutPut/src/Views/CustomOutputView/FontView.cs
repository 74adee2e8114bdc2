using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Quabevo.Module.CustomOutPut.Common;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// The font page of the format-cells dialog: family, size, bold, italic, underline and
    /// strikethrough. Only what the user changes is written back into the style.
    /// </summary>
    public class FontView : UserControl, IDesignerDialogControl
    {
        private readonly FormatCellStyleInfo _style;
        private readonly ComboBox _familyBox = new ComboBox { IsEditable = true, Margin = new Thickness(4) };
        private readonly ComboBox _sizeBox = new ComboBox { IsEditable = true, Margin = new Thickness(4) };
        private readonly CheckBox _boldBox = new CheckBox { Content = "加粗", Margin = new Thickness(4) };
        private readonly CheckBox _italicBox = new CheckBox { Content = "倾斜", Margin = new Thickness(4) };
        private readonly CheckBox _underlineBox = new CheckBox { Content = "下划线", Margin = new Thickness(4) };
        private readonly CheckBox _strikethroughBox = new CheckBox { Content = "删除线", Margin = new Thickness(4) };
        private bool _familySet, _sizeSet, _boldSet, _italicSet, _underlineSet, _strikethroughSet;

        public ICommand Command { get; set; }

        public object Value { get; set; }

        public FontView(FormatCellStyleInfo style)
        {
            _style = style;
            foreach (var family in Fonts.SystemFontFamilies.Select(f => f.Source).OrderBy(f => f))
            {
                _familyBox.Items.Add(family);
            }
            foreach (var size in new[] { 8, 9, 10, 10.5, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 })
            {
                _sizeBox.Items.Add(size.ToString());
            }
            if (style != null)
            {
                if (style.FontFamily != null) _familyBox.Text = style.FontFamily.Source;
                if (style.FontSize > 0) _sizeBox.Text = style.FontSize.ToString();
                _boldBox.IsChecked = style.FontWeight == FontWeights.Bold;
                _italicBox.IsChecked = style.FontStyle == FontStyles.Italic;
                _underlineBox.IsChecked = style.Underline;
                _strikethroughBox.IsChecked = style.Strikethrough;
            }
            _familyBox.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler((s, e) => _familySet = true));
            _sizeBox.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler((s, e) => _sizeSet = true));
            _boldBox.Click += (s, e) => _boldSet = true;
            _italicBox.Click += (s, e) => _italicSet = true;
            _underlineBox.Click += (s, e) => _underlineSet = true;
            _strikethroughBox.Click += (s, e) => _strikethroughSet = true;

            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(new TextBlock { Text = "字体(F):", Margin = new Thickness(4) });
            panel.Children.Add(_familyBox);
            panel.Children.Add(new TextBlock { Text = "字号(S):", Margin = new Thickness(4) });
            panel.Children.Add(_sizeBox);
            panel.Children.Add(_boldBox);
            panel.Children.Add(_italicBox);
            panel.Children.Add(_underlineBox);
            panel.Children.Add(_strikethroughBox);
            Content = panel;
        }

        /// <summary>
        /// Writes the changed font settings into the style; a size that is not a positive number is
        /// refused.
        /// </summary>
        public bool ValidateValue()
        {
            if (_style == null) return true;
            double size = 0;
            if (_sizeSet && (!double.TryParse(_sizeBox.Text, out size) || size <= 0))
            {
                return false;
            }
            if (_familySet && !string.IsNullOrEmpty(_familyBox.Text)) _style.FontFamily = new FontFamily(_familyBox.Text);
            if (_sizeSet) _style.FontSize = size;
            if (_boldSet) _style.FontWeight = _boldBox.IsChecked == true ? FontWeights.Bold : FontWeights.Normal;
            if (_italicSet) _style.FontStyle = _italicBox.IsChecked == true ? FontStyles.Italic : FontStyles.Normal;
            if (_underlineSet) _style.Underline = _underlineBox.IsChecked == true;
            if (_strikethroughSet) _style.Strikethrough = _strikethroughBox.IsChecked == true;
            return true;
        }
    }
}
