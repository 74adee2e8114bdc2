/*
 * Hosts the page setup panel. It labels its controls with localized designer strings, fills the
 * paper size list with every PaperKind value, and binds the panel to a CustomPrintPage. That
 * object is either built from the GrapeCity PrintInfo passed to the constructor or read back from
 * a saved JSON file. It is then set as DataContext, so the XAML bindings edit it directly. The
 * constructor fixes the order: controls are created, labels applied, print info stored, then
 * settings loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity;
using Quabevo.Module.CustomOutPut.Common;
using Quabevo.Module.CustomOutPut.Views.CustomOutputView;
using DesignResources = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources;
using System.ComponentModel;

namespace Quabevo.Module.CustomOutPut.Views.PrintView
{
    /// <summary>
    /// PrintPageTabControl.xaml 的交互逻辑
    /// </summary>
    public partial class PageControl : UserControl
    {
        #region Public 属性
        /// <summary>
        /// 页面设置
        /// </summary>
        public CustomPrintPage CustomPrintPage
        {
            get
            {
                return _customPrintPage;
            }
            // The setter notifies subscribers of this control's own PropertyChanged under the name
            // CustomPrintPage. InitControl assigns it in both of its branches.
            set
            {
                _customPrintPage = value;
                OnPropertyChanged("CustomPrintPage");
            }
        }
        #endregion
        #region Public Event
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region Private Field
        /// <summary>
        /// PrintInfo from the constructor, read by InitControl to seed the default settings.
        /// </summary>
        private GrapeCity.Windows.SpreadSheet.Data.PrintInfo _printInfo;
        private CustomPrintPage _customPrintPage;
        #endregion
        #region Constructor
        public PageControl(GrapeCity.Windows.SpreadSheet.Data.PrintInfo printInfo)
        {
            // InitializeComponent must come first, because InitResource and InitControl use the
            // named controls it creates.
            InitializeComponent();

            InitResource();

            // Stored before InitControl runs, since InitControl reads it when no saved settings
            // exist.
            _printInfo = printInfo;

            InitControl();
            Loaded += PageControl_Loaded;

            fitPageTallBox.ValueChanged += fitPageTallBox_ValueChanged;
            fitPageWideBox.ValueChanged += fitPageWideBox_ValueChanged;
            zoomBox.ValueChanged += zoomBox_ValueChanged;
        }
        #endregion
        #region Private Methods
        private void InitResource()
        {
            // Each label and option text comes from the GrapeCity designer resources, so the panel
            // shows that library's localized strings.
            this.orientationTb.Text = DesignResources.SortOption_Orientation;
            this.pageOrientationPortrait.Content = DesignResources.PringPage_Portrait;
            this.pageOrientationLandscape.Content = DesignResources.PringPage_Landscape;
            this.scaleTb.Text = DesignResources.PringPage_Scaling;
            this.zoomScalingRadioButton.Content = DesignResources.PringPage_AdjustTo;
            this.normalSizeTb.Text = DesignResources.PringPage_NormalSize;
            this.fitToScalingRadioButton.Content = DesignResources.PringPage_FitTo;
            this.pageWyTb.Text = DesignResources.PringPage_PageSWideBy;
            this.tallTb.Text = DesignResources.PringPage_Tall;
            this.printTb.Text = DesignResources.Print;
            this.useMax.Content = DesignResources.PringPage_PrintOnlyRowsWithData;
            this.bestFitColumns.Content = DesignResources.PringPage_BestFitColumns;
            this.bestFitRows.Content = DesignResources.PringPage_BestFitRows;
            this.pageRTb.Text = DesignResources.PringPage_PageRange;
            this.stringTb.Text = DesignResources.PringPage_Explain;
            this.pageSizeTb.Text = DesignResources.PringPage_PageSize;
        }

        private void PageControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void zoomBox_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void fitPageWideBox_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void fitPageTallBox_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }
        #endregion
        #region Private Method
        /// <summary>
        /// 初始化上下文
        /// </summary>
        private void InitControl()
        {
            // The paper list is filled only once, with every System.Drawing.Printing.PaperKind
            // value added as a boxed enum item, so SelectedItem can later be set to a PaperKind
            // directly.
            if (pagePaperSize.Items.Count == 0)
            {
                foreach (var v in Enum.GetValues(typeof(System.Drawing.Printing.PaperKind)))
                {
                    pagePaperSize.Items.Add(v);
                }
            }
            if (!DialogWindow.IsFileOfCustomPrintPageExist)
            {
                // Defaults copy the print info's zoom, fit counts, flags and paper kind into a new
                // settings object.
                CustomPrintPage = new CustomPrintPage();
                CustomPrintPage.ZoomScalingValue = _printInfo.ZoomFactor;
                CustomPrintPage.ZoomScalingWidthValue = _printInfo.FitPagesWide;
                CustomPrintPage.ZoomScalingHeightValue = _printInfo.FitPagesTall;
                CustomPrintPage.IsPrintOnlyData = _printInfo.UseMax;
                CustomPrintPage.IsShowBestFitWith = _printInfo.BestFitColumns;
                CustomPrintPage.IsShowBestFitHeight = _printInfo.BestFitRows;
                CustomPrintPage.PageSizeText = _printInfo.PaperSize.Kind.ToString();
                pagePaperSize.SelectedItem = _printInfo.PaperSize.Kind;
                // These two setters also clear their counterparts, leaving portrait false and
                // custom fit false. They run after the copied values and do not touch them.
                CustomPrintPage.IsPageOrientationLandscape = true;
                CustomPrintPage.IsAutoFitZoomScaling = true;
                
            }

            else
            {
                // BinaryReader.ReadString expects a length-prefixed string, the format
                // BinaryWriter.Write(string) produces. Disposing the reader also closes the
                // FileStream, and FileMode.Open throws if the file is absent.
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.FileStream(DialogWindow.FilePathOfCustomPrintPage, System.IO.FileMode.Open)))
                {
                    string jsonString = reader.ReadString();
                    CustomPrintPage customPrintPage = JsonConvertHelper.DeserializeObject<CustomPrintPage>(jsonString);
                    CustomPrintPage = customPrintPage;
                }
            }

            // Set last, so the bindings see whichever instance the branch above produced.
            this.DataContext = CustomPrintPage;
        }

        #endregion

        #region event
        #region 页面设置-方向
        #region 页面设置-缩放-普通大小
        /// <summary>
        /// 页面设置-缩放-普通大小
        /// </summary>
        private void zoomScalingRadioButton_Click(object sender, RoutedEventArgs e)
        {
            // The chained assignment runs the height setter first and then the width setter with
            // the same 0. Both raise notifications, and ZoomScalingValue keeps its value.
            CustomPrintPage.ZoomScalingWidthValue = CustomPrintPage.ZoomScalingHeightValue = 0;
        }
        #endregion

        #region 页面设置-缩放-调至
        /// <summary>
        /// 页面设置-缩放-调至
        /// </summary>
        private void fitToScalingRadioButton_Click(object sender, RoutedEventArgs e)
        { }
        #endregion


        #endregion
        #endregion

        #region Private Method
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Uses the same local-copy pattern as the settings class, guarding against a handler
            // being removed between the check and the call.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
