using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Quabevo.Module.CustomOutPut.Common;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// The format-cells dialog: number, alignment, font and border pages over one style. On OK
    /// every page writes its changes into the style, which the FormatCells command then applies to
    /// the selection.
    /// </summary>
    public class FormatCellsControl : UserControl, IDesignerDialogControl
    {
        private readonly TabControl _tabControl = new TabControl();

        public ICommand Command { get; set; }

        public object Value { get; set; }

        public NumberFormatView NumberFormatView { get; private set; }

        public AlignmentView AlignmentView { get; private set; }

        public FontView FontView { get; private set; }

        public BorderView BorderView { get; private set; }

        public FormatCellsControl(FormatCellStyleInfo style)
        {
            Command = DesignerCommands.FormatCells;
            Value = style;
            NumberFormatView = new NumberFormatView(style);
            AlignmentView = new AlignmentView(style);
            FontView = new FontView(style);
            BorderView = new BorderView(style);
            _tabControl.Items.Add(new TabItem { Header = "数字", Content = NumberFormatView });
            _tabControl.Items.Add(new TabItem { Header = "对齐", Content = AlignmentView });
            _tabControl.Items.Add(new TabItem { Header = "字体", Content = FontView });
            _tabControl.Items.Add(new TabItem { Header = "边框", Content = BorderView });
            Content = _tabControl;
        }

        /// <summary>
        /// The page shown; setting a page that is not in the dialog leaves the selection as it is.
        /// </summary>
        public object SelectedView
        {
            get
            {
                var item = _tabControl.SelectedItem as TabItem;
                return item == null ? null : item.Content;
            }
            set
            {
                var item = _tabControl.Items.OfType<TabItem>().FirstOrDefault(x => x.Content == value);
                if (item != null)
                {
                    _tabControl.SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// Every page must accept its input; the first refusal keeps the dialog open on that page.
        /// </summary>
        public bool ValidateValue()
        {
            foreach (var item in _tabControl.Items.OfType<TabItem>())
            {
                var page = item.Content as IDesignerDialogControl;
                if (page != null && !page.ValidateValue())
                {
                    _tabControl.SelectedItem = item;
                    return false;
                }
            }
            return true;
        }
    }
}
