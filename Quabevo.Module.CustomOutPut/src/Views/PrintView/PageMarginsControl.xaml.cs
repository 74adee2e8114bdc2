/*
 * Shows and edits page margins and centering for printing. The constructor fills the labels from
 * the spreadsheet designer's resources, then builds a CustomPringMargins object and makes it the
 * DataContext, so the XAML bindings edit that object directly. If DialogWindow reports a cached
 * margins file, the object is read from that file and the constructor arguments are ignored.
 * Otherwise it is built from the given Margins, with each value divided by 100, and from the
 * Centering flags. PageSetupControl reads CustomPringMargins back to build the final Margins and
 * Centering.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.Design;
using GrapeCity.Windows.SpreadSheet.Design.Properties;
using Quabevo.Data.Entity;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Module.CustomOutPut.Views.CustomOutputView;
using System.IO;

namespace Quabevo.Module.CustomOutPut.Views.PrintView
{
    /// <summary>
    /// PageMarginsControl.xaml 的交互逻辑
    /// </summary>
    public partial class PageMarginsControl : UserControl
    {
        /// <summary>
        /// Keeps the margins passed to the constructor; they are read only when no cached margins
        /// file exists.
        /// </summary>
        private Margins _margins;
        private bool _horizontalCentering;
        private bool _verticalCentering;
        private CustomPringMargins _customPringMargins;
        /// <summary>
        /// 构造页边距控制器实例
        /// </summary>
        /// <param name="margins"></param>
        /// <param name="centering"></param>
        public PageMarginsControl(Margins margins, Centering centering)
        {
            // InitializeComponent must run first because it creates the named elements that
            // InitResource and the bindings use. InitPageMarginsControl runs last because it sets
            // the DataContext.
            InitializeComponent();
            InitResource();
            InitPageMarginsControl(margins, centering);
            this.Loaded += PageMarginsControl_Loaded;
        }
        private void InitResource()
        {
            // Captions come from the GrapeCity designer resources, so their language follows those
            // resources rather than this module.
            mariginTb.Text = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.PrintMargin_String;
            topLable.Content = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.PrintMargin_Top;
            leftLable.Content = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.PrintMargin_Left;
            rightLable.Content = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.PrintMargin_Right;
            bottomLable.Content = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.PrintMargin_Bottom;
            sRtb.Text = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.PrintMargin_SpecialRegions;
            headerLable.Content = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.PrintMargin_Header;
            footerLable.Content = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.PrintMargin_Footer;
            centerTb.Text = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.PrintMargin_CenterOnPage;
            centeringHorizontally.Content = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.PrintMargin_Horizontally;
            centeringVertically.Content = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.PrintMargin_Vertically;
        }

        /// <summary>
        /// 页边距加载
        /// </summary>
        private void PageMarginsControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts focus on the top margin box once the control is shown, so the user can type at
            // once.
            marginTop.Focus();
        }

        /// <summary>
        /// 初始化页边距控制器
        /// </summary>
        /// <param name="margins"></param>
        /// <param name="centering"></param>
        private void InitPageMarginsControl(Margins margins, Centering centering)
        {
            _margins = margins;
            //读取上次的打印页边距缓存文件(CustomPrintMargins)
            if (!DialogWindow.IsFileOfCustomPrintMarginsExist)
            {
                // No cached file: build the values from the constructor arguments.
                this.CustomPringMargins = new CustomPringMargins();

                // Turns the Centering enum into two independent flags. The default branch covers
                // None and any other value, and clears both flags.
                switch (centering)
                {
                    case Centering.Horizontally:
                        this.CustomPringMargins.IsHorizontalCentering = true;
                        this.CustomPringMargins.IsVerticalCentering = false;
                        break;
                    case Centering.Vertically:
                        this.CustomPringMargins.IsHorizontalCentering = false;
                        this.CustomPringMargins.IsVerticalCentering = true;
                        break;
                    case Centering.Both:
                        this.CustomPringMargins.IsHorizontalCentering = true;
                        this.CustomPringMargins.IsVerticalCentering = true;
                        break;
                    default:
                        this.CustomPringMargins.IsHorizontalCentering = false;
                        this.CustomPringMargins.IsVerticalCentering = false;
                        break;
                }

                //由于所有的数据打印边距以厘米 缩小100倍进行设置
                this.CustomPringMargins.Top = _margins.Top / 100.0;
                // Like Top, an input Bottom of 250 becomes 2.5. PageSetupControl.GetMarginValue
                // multiplies by 100 again to get back 250.
                this.CustomPringMargins.Bottom = _margins.Bottom / 100.0;
                this.CustomPringMargins.Left = _margins.Left / 100.0;
                this.CustomPringMargins.Right = _margins.Right / 100.0;
                this.CustomPringMargins.Header = _margins.Header / 100.0;
                this.CustomPringMargins.Footer = _margins.Footer / 100.0;
            }
            else
            {
                // Cached file: the whole file is read as one length-prefixed string with
                // BinaryReader.ReadString and deserialized from JSON. Disposing the reader also
                // closes the FileStream. Read and parse errors are not caught here, so they leave
                // the constructor.
                using (BinaryReader br = new BinaryReader(new FileStream(DialogWindow.FilePathOfCustomPrintMargins, FileMode.Open)))
                {
                    string serializedReportPackageInfo = br.ReadString();
                    CustomPringMargins cpm = JsonConvertHelper.DeserializeObject<CustomPringMargins>
                                     (serializedReportPackageInfo);
                    this.CustomPringMargins = cpm;
                }
            }
            // DataContext is set to the current instance only once, here. Assigning a new object
            // through the setter later raises PropertyChanged but does not rebind the view.
            this.OnPropertyChanged("CustomPringMargins");
            this.DataContext = this.CustomPringMargins;
        }
        /// <summary>
        /// 自定义打印边距
        /// </summary>
        public CustomPringMargins CustomPringMargins
        {
            get { return _customPringMargins; }
            // Raises the change notification on every assignment, including when the same object
            // is assigned again.
            set
            {
                _customPringMargins = value;
                this.OnPropertyChanged("CustomPringMargins");
            }
        }
        #region INotifyPropertyChanged 成员
        /// <summary>
        /// 添加属性更改事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 引发属性更改事件
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
    /// <summary>
    /// The margin values that are persisted and bound to the view. The JsonProperty attributes fix
    /// the lower-camel-case keys used in the cached file. Margin values are the integer Margins
    /// values divided by 100.
    /// </summary>
    public class CustomPringMargins : Entity
    {
        public CustomPringMargins()
        {
        }

        #region INotifyPropertyChanged 成员
        /// <summary>
        /// 添加属性更改事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 引发属性更改事件
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// Each setter raises PropertyChanged even when the new value equals the old one.
        /// </summary>
        private double _top;
        /// <summary>
        /// 文本上边距
        /// </summary>
        [Newtonsoft.Json.JsonProperty("top")]
        public double Top
        {
            get { return _top; }
            set { _top = value; this.OnPropertyChanged("Top"); }
        }
        private double _bottom;
        /// <summary>
        /// 文本下边距
        /// </summary>
        [Newtonsoft.Json.JsonProperty("bottom")]
        public double Bottom
        {
            get { return _bottom; }
            set { _bottom = value; this.OnPropertyChanged("Bottom"); }
        }
        private double _left;
        /// <summary>
        /// 文本左边距
        /// </summary>
        [Newtonsoft.Json.JsonProperty("left")]
        public double Left
        {
            get { return _left; }
            set { _left = value; this.OnPropertyChanged("Left"); }
        }
        private double _right;
        /// <summary>
        /// 文本右边距
        /// </summary>
        [Newtonsoft.Json.JsonProperty("right")]
        public double Right
        {
            get { return _right; }
            set { _right = value; this.OnPropertyChanged("Right"); }
        }
        private double _header;
        /// <summary>
        /// 页眉上边距
        /// </summary>
        [Newtonsoft.Json.JsonProperty("header")]
        public double Header
        {
            get { return _header; }
            set { _header = value; this.OnPropertyChanged("Header"); }
        }
        private double _footer;
        /// <summary>
        /// 页脚上边距
        /// </summary>
        [Newtonsoft.Json.JsonProperty("footer")]
        public double Footer
        {
            get { return _footer; }
            set { _footer = value; this.OnPropertyChanged("Footer"); }
        }

        /// <summary>
        /// The two flags are independent. PageSetupControl.GetCentering combines them back into a
        /// single Centering value.
        /// </summary>
        private bool _isHorizontalCentering;
        /// <summary>
        /// 打印时，是否左右居中
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isHorizontalCentering")]
        public bool IsHorizontalCentering
        {
            get { return _isHorizontalCentering; }
            set { _isHorizontalCentering = value; this.OnPropertyChanged("IsHorizontalCentering"); }
        }
        private bool _isVerticalCentering;
        /// <summary>
        /// 打印时，是否上下居中
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isVerticalCentering")]
        public bool IsVerticalCentering
        {
            get { return _isVerticalCentering; }
            set { _isVerticalCentering = value; this.OnPropertyChanged("IsVerticalCentering"); }
        }
    }
}
