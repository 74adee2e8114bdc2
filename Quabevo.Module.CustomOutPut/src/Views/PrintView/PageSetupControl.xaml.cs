/*
 * Hosts the page setup dialog as two tabs, a page tab and a margins tab, both built from one
 * shared PrintInfo. Reading Value is what applies the dialog. It first saves the page and margin
 * choices to DialogWindow's cache, then writes margins, centering, orientation, scaling,
 * fit-to-pages, print-area options and paper size into the same PrintInfo, and returns that
 * PrintInfo. Exceptions in these steps are swallowed, so a failing step leaves only its own
 * fields, or the fields after the failure point, unchanged. Reading SelectedView can replace
 * Command and Value with those of the selected tab's content.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.Design;
using GrapeCity.Windows.SpreadSheet.Design.Properties;
using Quabevo.Module.CustomOutPut.Common;
using Quabevo.Module.CustomOutPut.Views.CustomOutputView;

namespace Quabevo.Module.CustomOutPut.Views.PrintView
{
    /// <summary>
    /// PageSetupControl.xaml 的交互逻辑
    /// </summary>
    public partial class PageSetupControl : UserControl, IDesignerDialogControl
    {

        /// <summary>
        /// Assigned once in InitViewItems. Value and the margin helpers read the user's entries
        /// through it.
        /// </summary>
        public PageMarginsControl PageMarginView { get; internal set; }

        public PageControl PageView { get; internal set; }

        /// <summary>
        /// Shared with the child controls at construction. The Value getter changes this same
        /// instance in place and returns it.
        /// </summary>
        private PrintInfo _printInfo;

        private TabItem _marginTabItem = null;

        private TabItem _pageTabItem = null;
        /// <summary>
        /// _printInfo must be stored before InitViewItems, because both child controls are built
        /// from it.
        /// </summary>
        public PageSetupControl(PrintInfo printInfo)
        {
            InitializeComponent();
            _printInfo = printInfo;
            InitViewItems();
            // Default command; SelectedView's getter replaces it with the selected tab's command
            // when the tab's content implements IDesignerDialogControl.
            Command = DesignerCommands.ChangePageSetup;
        }

        public object SelectedView 
        { 
            // Reading this has a side effect: if the tab content implements
            // IDesignerDialogControl, its Value is copied into this.Value. That sets _printInfo to
            // null when the copied value is not a PrintInfo.
            get
            {
                TabItem item = PageSetupTabControl.SelectedItem as TabItem;
                if (item != null)
                {
                    // The tab's content may implement IDesignerDialogControl; when it does not,
                    // the current command and value are kept.
                    IDesignerDialogControl designerDialog = item.Content as IDesignerDialogControl;
                    if (designerDialog != null)
                    {
                        this.Command = designerDialog.Command;
                        this.Value = designerDialog.Value;
                    }
                    return item.Content;
                }
                return null;
            }
            set
            {
                // Finds the tab whose content is the same object as value (reference equality). If
                // no tab matches, the selection is cleared.
                foreach (TabItem item in PageSetupTabControl.Items)
                {
                    if (item != null && item.Content == value)
                    {
                        PageSetupTabControl.SelectedItem = item;
                        return;
                    }
                }
                PageSetupTabControl.SelectedItem = null;
            }
        }

        private void InitViewItems()
        {
            // The page tab is added before the margins tab, so it sits at index 0.
            _pageTabItem = new TabItem();
            _pageTabItem.Header = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.PrintPageStep_Page;
            PageControl pageControl = new PageControl(_printInfo);
            _pageTabItem.Content = pageControl;
            this.PageView = pageControl;

            _marginTabItem = new TabItem();
            _marginTabItem.Header = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.PrintPageStep_Margins;
            // Margins are passed in the integer PrintInfo unit. PageMarginsControl divides them by
            // 100 for display.
            PageMarginsControl printMarginsTabControl = new PageMarginsControl(_printInfo.Margin, _printInfo.Centering);
            _marginTabItem.Content = printMarginsTabControl;
            this.PageMarginView = printMarginsTabControl;

            PageSetupTabControl.Items.Add(_pageTabItem);
            PageSetupTabControl.Items.Add(_marginTabItem);
        }

        public System.Windows.Input.ICommand Command
        {
            get;
            set;
        }

        public object Value
        {
            get
            {
                //打印输出选项值到缓存（Views/CustomOutputView/DialogWindow.xaml.cs）
                DialogWindow.SaveCustomPrintPage(this.PageView.CustomPrintPage);
                DialogWindow.SaveCustomPrintMargins(this.PageMarginView.CustomPringMargins);

                // Order matters: margins and centering are applied first, then page options. Any
                // exception is swallowed and the partly updated _printInfo is still returned.
                try
                {
                    this.SetPrintMarginsTab();
                    SetPrintSheetTab();
                    SetPageTab();
                }
                catch (Exception)
                { 
                }
                return _printInfo;
            }
            set
            {
                // The as cast gives null for anything that is not a PrintInfo, and later reads of
                // Value would then fail inside the swallowed try block.
                _printInfo = value as PrintInfo;
            }
        }
        /// <summary>
        /// 设置 方向、页宽页高、缩放、打印选项(仅打印数据区域，将打印区域调整为最大的数据区、列资料宽度配合)
        /// </summary>
        public void SetPageTab()
        {
            try
            {
                //1.方向设置
                if (this.PageView.CustomPrintPage.IsPageOrientationLandscape)//Page_Orientation
                    _printInfo.Orientation = PrintPageOrientation.Landscape;
                else
                    _printInfo.Orientation = PrintPageOrientation.Portrait;

                //2.缩放设置
                if (this.PageView.CustomPrintPage.IsAutoFitZoomScaling)//AutoFit_ZoomScaling
                {
                    // Auto-fit zoom uses the entered factor and sets both fit counts to -1, so
                    // fit-to-pages is not used.
                    _printInfo.ZoomFactor = this.PageView.CustomPrintPage.ZoomScalingValue;//ZoomScaling_Value
                    _printInfo.FitPagesTall = -1;
                    _printInfo.FitPagesWide = -1;
                }
                else
                {
                    //3.页面设置
                    int displayWidth = (int)PageView.fitPageWideBox.Value;
                    // Example: width 2 and height 0 give FitPagesWide 2, FitPagesTall -1 and
                    // ZoomFactor 1.0. A negative entry leaves that fit count as it was.
                    if (displayWidth > 0)//Page_DisplayWidth
                    {
                        _printInfo.FitPagesWide = displayWidth;
                        _printInfo.ZoomFactor = 1.0;//不合适的缩放系数，造成 页面显示效果 与 打印效果 不一致
                    }
                    else if (displayWidth == 0)
                        _printInfo.FitPagesWide = -1;

                    int displayHeight = (int)PageView.fitPageTallBox.Value;
                    if (displayHeight > 0)//Page_DisplayHeight
                    {
                        _printInfo.FitPagesTall = displayHeight;
                        _printInfo.ZoomFactor = 1.0;
                    }
                    else if (displayHeight == 0)
                        _printInfo.FitPagesTall = -1;

                    // When both counts are 0, zoom is reset to 1.0 and both fit counts are set to
                    // -1.
                    if (displayHeight == 0 && displayWidth == 0)
                    { 
                      _printInfo.ZoomFactor = 1.0;//不合适的缩放系数，造成 页面显示效果 与 打印效果 不一致
                      _printInfo.FitPagesTall = -1;
                      _printInfo.FitPagesWide = -1;
                    }
                }

                //4.打印设置
                if (this.PageView.CustomPrintPage.IsPrintOnlyData)//Sheet_PrintOfData
                    _printInfo.UseMax = true;//打印数据区域
                else
                    _printInfo.UseMax = false;//打印当前页

                if (this.PageView.CustomPrintPage.IsShowBestFitWith)//Page_ShowBestFitWith
                    _printInfo.BestFitColumns = true;//列资料宽度配合
                else
                    _printInfo.BestFitColumns = false;

                if (this.PageView.CustomPrintPage.IsShowBestFitHeight)//Page_ShowBestFitHeight
                    _printInfo.BestFitRows = true;//行高度配合
                else
                    _printInfo.BestFitRows = false;

                // Parses the PaperKind member name from the entered text. An unknown name throws,
                // and the catch below swallows it, so the paper size stays unchanged while the
                // earlier assignments remain.
                _printInfo.PaperSize = new PaperSize((System.Drawing.Printing.PaperKind)Enum.Parse(typeof(System.Drawing.Printing.PaperKind), PageView.CustomPrintPage.PageSizeText));//选择的打印纸张的大小 PageSize_Text
            }
            catch (Exception)
            { 
            }
        }
        /// <summary>
        /// 设置 页边距选项卡
        /// </summary>
        public void SetPrintMarginsTab()
        {
            // Writes the values converted from the margins tab back into the shared PrintInfo.
            this._printInfo.Margin = this.GetMargins();

            this._printInfo.Centering = this.GetCentering();
        }
        public void SetPrintSheetTab()
        { 
        }
        /// <summary>
        /// 获取自定义边距时 (上下左右 页眉页脚) 是否位于垂直居中、水平居中的位置
        /// </summary>
        /// <returns></returns>
        private Centering GetCentering()
        {
            // Stays None if PageMarginView or its data is null and the access throws.
            Centering centering = Centering.None;
            try
            {
                if (PageMarginView.CustomPringMargins.IsHorizontalCentering && PageMarginView.CustomPringMargins.IsVerticalCentering)
                    centering = Centering.Both;
                else if (PageMarginView.CustomPringMargins.IsHorizontalCentering)
                    centering = Centering.Horizontally;
                else if (PageMarginView.CustomPringMargins.IsVerticalCentering)
                    centering = Centering.Vertically;
                else if (!PageMarginView.CustomPringMargins.IsHorizontalCentering && !PageMarginView.CustomPringMargins.IsVerticalCentering)
                    centering = Centering.None;

            }
            catch (Exception)
            { 
            }
            return centering;
        }
        /// <summary>
        /// 验证该属性
        /// </summary>
        /// <returns></returns>
        public bool ValidateValue()
        {
            // Always accepts the entries; no validation is done here.
            return true;
        }
        /// <summary>
        /// 获取自定义边距(上下左右 页眉页脚) 值
        /// </summary>
        /// <returns></returns>
        public Margins GetMargins()
        {
            // Each double is turned into a string and parsed back by GetMarginValue. If any access
            // throws, the catch replaces all six values with the fixed fallbacks below.
            Margins margins = new Margins();

            try
            {
                margins.Bottom = GetMarginValue(PageMarginView.CustomPringMargins.Bottom.ToString());
                margins.Top = GetMarginValue(PageMarginView.CustomPringMargins.Top.ToString());
                margins.Left = GetMarginValue(PageMarginView.CustomPringMargins.Left.ToString());
                margins.Right = GetMarginValue(PageMarginView.CustomPringMargins.Right.ToString());
                margins.Header = GetMarginValue(PageMarginView.CustomPringMargins.Header.ToString());
                margins.Footer = GetMarginValue(PageMarginView.CustomPringMargins.Footer.ToString());
            }
            catch (Exception)
            {
                margins.Bottom = 100;
                margins.Top = 100;
                margins.Left = 47;
                margins.Right = 31;
                margins.Header = 51;
                margins.Footer = 51;
            }

            return margins;
        } 
        /// <summary>
        /// 获取页边距付的值
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private int GetMarginValue(string text)
        {
            // Example: "1.25" gives 125. Values are truncated, so 0.999 gives 99. Blank,
            // unparsable or negative text gives 0.
            if (string.IsNullOrWhiteSpace(text)) return 0;

            double val;
            if (double.TryParse(text.Trim(), out val))
            {
                if (val >= 0.0)
                    return (int)(val * 100.0);//返回int值，实际厘米 = 值/100
                else
                    return 0;
            }

            return 0;
        }
        /// <summary>
        /// 获取输入TextBox的值
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private int GetInputValue(string text)
        {
            // Blank text, non-integer text or a negative number gives -1; any other integer is
            // returned as is.
            if (string.IsNullOrWhiteSpace(text)) return -1;

            int val;
            if (int.TryParse(text.Trim(), out val))
            {
                if (val < 0)
                    return -1;
                else
                    return val;
            }

            return -1;
        }
    }
}
