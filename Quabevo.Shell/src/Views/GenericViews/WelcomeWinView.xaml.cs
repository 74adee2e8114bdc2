/*
 * A welcome window that runs step-by-step guides by playing named storyboards found through
 * RootGrid. Each Open method sets GuideType, resets IStep to 1, plays that guide's Step1
 * storyboard and sets WelcomeWinViewShowCount to 0. Skip instead lowers the count by one before
 * closing. Next raises IStep and builds the next storyboard name from the clicked button's name.
 * Only one storyboard is tracked at a time, in tmpStoryboard, and it is stopped before another
 * starts or before the window hides. Bound properties report changes through OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Quabevo.Core.ViewModelComponent.Special;

namespace Quabevo.Shell.Views.GenericViews
{
    public enum WelcomeType
    {
        TypeInInvoices, //录入发票
        GenerateReport, //生成报表
        MessageCenter,  //消息中心
        AndroidApp      //Android应用
    }

    public enum BeginnersGuideType
    {
        WareHouseGuide,
        PurchaseOrderGuide,
        ProjectGuide,
        InquireAndQuoteGuide
    }

    public partial class WelcomeWinView : Window, INotifyPropertyChanged
    {
        private int _iStep;
        private WelcomeType _guideType;
        /// <summary>
        /// Holds the storyboard started last so that it can be stopped with the same containing
        /// object it was begun on.
        /// </summary>
        Storyboard tmpStoryboard = null;
        public int IStep
        {
            get
            {
                return _iStep;
            }
            set
            {
                // Raises PropertyChanged on every set, even when the value is unchanged.
                _iStep = value;
                OnPropertyChanged("IStep");
            }
        }

        public WelcomeType GuideType
        {
            get
            {
                return _guideType;
            }
            set
            {
                _guideType = value;
                OnPropertyChanged("GuideType");
            }
        }

        private BitmapImage androidAppDisPlayImage;
        public BitmapImage AndroidAppDisPlayImage
        {
            get
            {
                return androidAppDisPlayImage;
            }
            set
            {
                androidAppDisPlayImage = value;
                OnPropertyChanged("AndroidAppDisPlayImage");
            }
        }

        private IList<BitmapImage> androidAppImages;
        public IList<BitmapImage> AndroidAppImages
        {
            get
            {
                return androidAppImages;
            }
            set
            {
                // This setter raises no change notification, so InitialAndroidAppImages raises one
                // itself after filling the list.
                androidAppImages = value;
            }
        }
        #region 构造函数

        public WelcomeWinView()
        {
            InitializeComponent();
            // The image list is filled after InitializeComponent, so its notification reaches
            // bindings that the markup has already set up.
            InitialAndroidAppImages();
        }
        #endregion

        #region 封装的方法
        private void InitialAndroidAppImages()
        {
            // The four images are added in a fixed order, and the list's index order is the order
            // they are shown in.
            AndroidAppImages = new List<BitmapImage>();
            // string.Format with no arguments returns the pack URI unchanged.
            BitmapImage phoneIndex = new BitmapImage(new Uri(string.Format("pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/WelcomeWinView/AndroidApp/Index.png"), UriKind.RelativeOrAbsolute));
            AndroidAppImages.Add(phoneIndex);
            BitmapImage phoneProduct = new BitmapImage(new Uri(string.Format("pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/WelcomeWinView/AndroidApp/Product.png"), UriKind.RelativeOrAbsolute));
            AndroidAppImages.Add(phoneProduct);
            BitmapImage phoneSupplier = new BitmapImage(new Uri(string.Format("pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/WelcomeWinView/AndroidApp/Supplier.png"), UriKind.RelativeOrAbsolute));
            AndroidAppImages.Add(phoneSupplier);
            BitmapImage phoneReport = new BitmapImage(new Uri(string.Format("pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/WelcomeWinView/AndroidApp/Report.png"), UriKind.RelativeOrAbsolute));
            AndroidAppImages.Add(phoneReport);

            OnPropertyChanged("AndroidAppImages");
        }

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="strBehavior"></param>
        public void WriteBehavior(string strBehavior)
        {
            BehaviorLogAttribute.Write(strBehavior);
        }

        public void OpenTypeInInvoices()
        {
            GuideType = WelcomeType.TypeInInvoices;
            IStep = 1;
            BeginBeginnersStoryBoard("TypeInInvoicesStep1Storyboard");
            SetAppSetting();
        }

        public void OpenGenerateReport()
        {
            GuideType = WelcomeType.GenerateReport;
            IStep = 1;
            BeginBeginnersStoryBoard("GenerateReportStep1Storyboard");
            SetAppSetting();
        }

        public void OpenMessageCenter()
        {
            GuideType = WelcomeType.MessageCenter;
            IStep = 1;
            BeginBeginnersStoryBoard("MessageCenterStep1Storyboard");
            SetAppSetting();
        }

        public void OpenAndroidApp()
        {
            GuideType = WelcomeType.AndroidApp;
            IStep = 1;
            BeginBeginnersStoryBoard("AndroidAppStep1Storyboard");
            SetAppSetting();
        }

        public void Skip()
        {
            AppSetting setting = AppSetting.LoadData();
            // Skip lowers the stored count by one, while the Open methods set it to 0.
            setting.WelcomeWinViewShowCount -= 1;
            setting.SaveData();
            this.Close();
        }

        private void SetAppSetting()
        {
            AppSetting setting = AppSetting.LoadData();
            setting.WelcomeWinViewShowCount = 0;
            setting.SaveData();
        }

        public void Next(object source)
        {
            // IStep rises even when source is not a Button, and then no storyboard starts.
            IStep += 1;
            Button button = source as Button;
            if (button != null)
            {
                // Replace removes every "btn" in the name, not only a leading one.
                string strName = button.Name.Replace("btn", "");
                // Drops the last five characters and appends the new step and "Storyboard". For
                // example, "btnGuideStep1" with IStep now 2 becomes "GuideStep1", then "Guide",
                // then "Guide2Storyboard". A name with fewer than five characters left makes
                // Substring throw.
                string strStoryboardName = strName.Substring(0, strName.Length - 5) + IStep + "Storyboard";
                BeginBeginnersStoryBoard(strStoryboardName);
            }
        }

        public void StartUsing()
        {
            this.Close();
        }

        public void OpenHome()
        {
            // The running storyboard is stopped before the window hides, so it does not keep
            // running while the modal guide is open.
            if (tmpStoryboard != null)
            {
                tmpStoryboard.Stop(this);
                tmpStoryboard = null;
            }
            this.Hide();
            BeginnersGuideView beginnersGuideView = new BeginnersGuideView();
            beginnersGuideView.Owner = this;
            // ShowDialog blocks until the guide window closes, and only then is this window
            // closed.
            beginnersGuideView.ShowDialog();
            this.Close();
        }

        public void BeginBeginnersStoryBoard(string strStoryboardName)
        {
            // The previous storyboard is stopped even if the new name finds no resource, so a
            // missing name leaves nothing playing.
            if (tmpStoryboard != null)
            {
                tmpStoryboard.Stop(this);
                tmpStoryboard = null;
            }
            // TryFindResource returns null instead of throwing when no resource has that key, and
            // the "as" cast also gives null for a resource that is not a Storyboard.
            Storyboard myStoryboard = RootGrid.TryFindResource(strStoryboardName) as Storyboard;
            if (myStoryboard != null)
            {
                tmpStoryboard = myStoryboard;
                // Beginning it as controllable with this as the containing object is what lets
                // Stop(this) halt it later.
                myStoryboard.Begin(this, true);
            }
        }
        #endregion

        #region 控件事件

        private void View_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, which holds inside this handler.
            DragMove();
        }
        #endregion

        private void PreviewBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // At index 0 this sets SelectedIndex to -1, which clears the selection. At -1 the
            // check skips the change.
            if (this.ImagePlayerListView.SelectedIndex >= 0)
                this.ImagePlayerListView.SelectedIndex -= 1;
        }

        private void NextBtn_OnClick(object sender, RoutedEventArgs e)
        {
            this.ImagePlayerListView.SelectedIndex += 1;
        }
        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first keeps a handler that unsubscribes between the null check
            // and the call from causing a null reference.
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
