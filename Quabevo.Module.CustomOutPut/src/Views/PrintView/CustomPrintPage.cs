/*
 * Holds the page setup choices for printing (orientation, scaling mode, zoom and fit-to-page
 * counts, data-only and best-fit flags, and paper size) as a bindable object whose properties map
 * to camelCase JSON names. Orientation and scaling mode are each stored as two booleans that their
 * setters keep opposite, so writing either side of a pair decides both. Every setter stores its
 * value and then raises PropertyChanged with the property's name, which lets bound view controls
 * follow the change.
 */
using Quabevo.Data.Entity;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Quabevo.Module.CustomOutPut.Views.PrintView
{
    /// <summary>
    /// 打印页面设置CustomPrintPage
    /// </summary>
    public class CustomPrintPage : Quabevo.Data.Entity.Entity
    {

        #region Page Orientation 页面设置-页面方向
        /// <summary>
        /// Portrait and landscape are two views of one choice. Each setter writes the other backing
        /// field as its own negation, so once either has been set they never hold the same value.
        /// </summary>
        private bool _isPageOrientationPortrait;
        /// <summary>
        /// 页面方向-纵向
        /// </summary>
        [JsonProperty("isPageOrientationPortrait")]
        public virtual bool IsPageOrientationPortrait
        {
            get
            {
                return _isPageOrientationPortrait;
            }
            set
            {
                _isPageOrientationPortrait = value;
                OnPropertyChanged("IsPageOrientationPortrait");
                // When JSON is read, Newtonsoft.Json calls the setters in the order the keys
                // appear, so the later key of a pair wins. For example, if
                // isPageOrientationPortrait true is followed by isPageOrientationLandscape true,
                // portrait ends false and landscape ends true.
                _isPageOrientationLandscape = !value;
            }
        }

        private bool _isPageOrientationLandscape;
        /// <summary>
        /// 页面方向-横向
        /// </summary>
        [JsonProperty("isPageOrientationLandscape")]
        public virtual bool IsPageOrientationLandscape
        {
            get
            {
                return _isPageOrientationLandscape;
            }
            set
            {
                _isPageOrientationLandscape = value;
                OnPropertyChanged("IsPageOrientationLandscape");
                _isPageOrientationPortrait = !value;
            }
        }
        #endregion

        #region Scaling  页面设置-缩放
        /// <summary>
        /// Auto fit and custom fit form a second complementary pair, handled like orientation:
        /// setting either one writes the opposite value into the other field.
        /// </summary>
        private bool _isAutoFitZoomScaling;
        /// <summary>
        /// 缩放-自动调整为
        /// </summary>
        [JsonProperty("isAutoFitZoomScaling")]
        public bool IsAutoFitZoomScaling
        {
            get
            {
                return _isAutoFitZoomScaling;

            }
            set
            {
                _isAutoFitZoomScaling = value;
                OnPropertyChanged("IsAutoFitZoomScaling");
                _isCustomFitZoomScaling = !value;
            }
        }

        private bool _isCustomFitZoomScaling;
        /// <summary>
        /// 缩放-自定义调整为
        /// </summary>
        [JsonProperty("isCustomFitZoomScaling")]
        public bool IsCustomFitZoomScaling
        {
            get
            {
                return _isCustomFitZoomScaling;
            }
            set
            {
                _isCustomFitZoomScaling = value;
                OnPropertyChanged("IsCustomFitZoomScaling");
                _isAutoFitZoomScaling = !value;
            }
        }

        /// <summary>
        /// Zoom percentage. PageControl seeds it from the GrapeCity print info's ZoomFactor when no
        /// saved settings exist.
        /// </summary>
        private double _zoomScalingValue;
        /// <summary>
        /// 缩放-普通大小(单位:百分比)
        /// </summary>
        [JsonProperty("zoomScalingValue")]
        public virtual double ZoomScalingValue
        {
            get
            {
                return _zoomScalingValue;
            }
            set
            {
                _zoomScalingValue = value;
                OnPropertyChanged("ZoomScalingValue");
            }
        }

        /// <summary>
        /// Page count for fit-to-page scaling, seeded from the print info's FitPagesWide.
        /// PageControl's adjust-to radio button resets both this and the height count to 0.
        /// </summary>
        private double _zoomScalingWidthValue;
        /// <summary>
        /// 缩放-自定义页宽
        /// </summary>
        [JsonProperty("zoomScalingWidthValue")]
        public double ZoomScalingWidthValue
        {
            get
            {
                return _zoomScalingWidthValue;
            }
            set
            {
                _zoomScalingWidthValue = value;
                OnPropertyChanged("ZoomScalingWidthValue");
            }
        }

        private double _zoomScalingHeightValue;
        /// <summary>
        /// 缩放-自定义页高
        /// </summary>
        [JsonProperty("zoomScalingHeightValue")]
        public double ZoomScalingHeightValue
        {
            get
            {
                return _zoomScalingHeightValue;
            }
            set
            {
                _zoomScalingHeightValue = value;
                OnPropertyChanged("ZoomScalingHeightValue");
            }
        }
        #endregion

        #region Print 打印设置部分
        /// <summary>
        /// These print flags mirror the print info's UseMax, BestFitColumns and BestFitRows values
        /// when the defaults are built.
        /// </summary>
        private bool _isPrintOnlyData;
        /// <summary>
        /// 打印设置-是否打印有数据的行-仅打印数据
        /// </summary>
        [JsonProperty("isPrintOnlyData")]
        public bool IsPrintOnlyData
        {
            get
            {
                return _isPrintOnlyData;
            }
            set
            {
                _isPrintOnlyData = value;
                OnPropertyChanged("IsPrintOnlyData");
            }
        }

        private bool _isShowBestFitWith;
        /// <summary>
        /// 打印设置-是否按最佳匹配调整宽度
        /// </summary>
        [JsonProperty("isShowBestFitWith")]
        public bool IsShowBestFitWith
        {
            get
            {
                return _isShowBestFitWith;
            }
            set
            {
                _isShowBestFitWith = value;
                OnPropertyChanged("IsShowBestFitWith");
            }
        }

        private bool _isShowBestFitHeight;
        /// <summary>
        /// 打印设置-是否按最佳匹配调整高度
        /// </summary>
        [JsonProperty("isShowBestFitHeight")]
        public bool IsShowBestFitHeight
        {
            get
            {
                return _isShowBestFitHeight;
            }
            set
            {
                _isShowBestFitHeight = value;
                OnPropertyChanged("IsShowBestFitHeight");
            }
        }
        #endregion

        #region PageSize 页面设置-纸张大小
        /// <summary>
        /// Paper size is kept as text: the name of the PaperKind enum value, produced by ToString
        /// on the print info's paper kind.
        /// </summary>
        private string _pageSizeText;
        /// <summary>
        /// 页面设置-纸张大小
        /// </summary>
        [JsonProperty("pageSizeText")]
        public string PageSizeText
        {
            get
            {
                return _pageSizeText;
            }
            set
            {
                _pageSizeText = value;
                OnPropertyChanged("PageSizeText");
            }
        }
        #endregion

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null reference. Nothing is raised when no one has
            // subscribed.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
