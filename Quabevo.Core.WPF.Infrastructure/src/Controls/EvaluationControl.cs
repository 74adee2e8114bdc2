/*
 * Shows a five-star rating whose images are kept in step with a numeric score held in dependency
 * properties. Clicking a star sets StarLevel to that star's number. StarLevel's change callback
 * then writes EvaluationScore as StarLevel times ScorePerStar. EvaluationScore's change callback
 * repaints the stars, and waits for the Loaded event when the control is not yet loaded.
 * Repainting finds the DockPanel named PART_ImgPanel in the visual tree and gives each Image a
 * full, half or empty picture by comparing the digit that ends its name with EvaluationScore
 * divided by ScorePerStar. IsReadOnly blocks clicks and stops the repaint from writing StarLevel
 * back.
 */
namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;

    using System.ComponentModel;

    /// <summary>
    /// EvaluationControl.xaml 的交互逻辑
    /// </summary>
    public partial class EvaluationControl : UserControl, INotifyPropertyChanged
    {
        #region Fields & Properties

        /// <summary>
        /// HeaderProperty
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(EvaluationControl), new UIPropertyMetadata(""));

        /// <summary>
        /// HeaderWidthProperty
        /// </summary>
        public static readonly DependencyProperty HeaderWidthProperty =
            DependencyProperty.Register("HeaderWidth", typeof(double), typeof(EvaluationControl), new UIPropertyMetadata(double.NaN));

        /// <summary>
        /// IsReadOnlyProperty
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(EvaluationControl), new UIPropertyMetadata(false, OnIsReadOnlyPropertyChanged));

        /// <summary>
        /// StarTip1Property
        /// </summary>
        public static readonly DependencyProperty StarTip1Property =
            DependencyProperty.Register("StarTip1", typeof(string), typeof(EvaluationControl), new UIPropertyMetadata("2分，很差"));

        /// <summary>
        /// StarTip2Property
        /// </summary>
        public static readonly DependencyProperty StarTip2Property =
            DependencyProperty.Register("StarTip2", typeof(string), typeof(EvaluationControl), new UIPropertyMetadata("4分，较差"));

        /// <summary>
        /// StarTip3Property
        /// </summary>
        public static readonly DependencyProperty StarTip3Property =
            DependencyProperty.Register("StarTip3", typeof(string), typeof(EvaluationControl), new UIPropertyMetadata("6分，一般"));

        /// <summary>
        /// StarTip4Property
        /// </summary>
        public static readonly DependencyProperty StarTip4Property =
            DependencyProperty.Register("StarTip4", typeof(string), typeof(EvaluationControl), new UIPropertyMetadata("8分，优秀"));

        /// <summary>
        /// StarTip5Property
        /// </summary>
        public static readonly DependencyProperty StarTip5Property =
            DependencyProperty.Register("StarTip5", typeof(string), typeof(EvaluationControl), new UIPropertyMetadata("10分，非常赞"));

        /// <summary>
        /// StarLevelProperty
        /// </summary>
        public static readonly DependencyProperty StarLevelProperty =
            DependencyProperty.Register("StarLevel", typeof(double), typeof(EvaluationControl), new UIPropertyMetadata(double.NaN, OnStarLevelPropertyChanged));

        /// <summary>
        /// ScorePerStarProperty
        /// </summary>
        public static readonly DependencyProperty ScorePerStarProperty =
            DependencyProperty.Register("ScorePerStar", typeof(double), typeof(EvaluationControl), new UIPropertyMetadata((double)2));

        /// <summary>
        /// EvaluationScoreProperty
        /// </summary>
        public static readonly DependencyProperty EvaluationScoreProperty =
            DependencyProperty.Register("EvaluationScore", typeof(double), typeof(EvaluationControl), new UIPropertyMetadata((double)0, OnEvaluationScorePropertyChanged));

        /// <summary>
        /// EvaluationContentProperty
        /// </summary>
        public static readonly DependencyProperty EvaluationContentProperty =
            DependencyProperty.Register("EvaluationContent", typeof(string), typeof(EvaluationControl), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// 构造函数
        /// </summary>
        public EvaluationControl()
        {
            // InitializeComponent builds the markup-defined content. Star repainting finds
            // something to paint only if that content holds a DockPanel named PART_ImgPanel whose
            // Image children have names ending in a single digit.
            InitializeComponent();
        }

        /// <summary>
        /// 页面标题
        /// </summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// 页面标题宽度
        /// </summary>
        [TypeConverter(typeof(System.Windows.LengthConverter))]
        public double HeaderWidth
        {
            // Defaults to double.NaN, which WPF layout treats as automatic sizing. The
            // LengthConverter attribute lets markup give values such as Auto or lengths with
            // units.
            get { return (double)GetValue(HeaderWidthProperty); }
            set { SetValue(HeaderWidthProperty, value); }
        }

        /// <summary>
        /// 只读
        /// </summary>
        public bool IsReadOnly
        {
            // The value is read only when a star is clicked and each time the score repaints.
            // Changing it does not repaint anything by itself.
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// 1颗星的提示
        /// </summary>
        public string StarTip1
        {
            // Each StarTipN defaults to a label of N times 2 points, matching the default
            // ScorePerStar of 2. The texts are not updated when ScorePerStar changes.
            get { return (string)GetValue(StarTip1Property); }
            set { SetValue(StarTip1Property, value); }
        }

        /// <summary>
        /// 2颗星的提示
        /// </summary>
        public string StarTip2
        {
            get { return (string)GetValue(StarTip2Property); }
            set { SetValue(StarTip2Property, value); }
        }

        /// <summary>
        /// 3颗星的提示
        /// </summary>
        public string StarTip3
        {
            get { return (string)GetValue(StarTip3Property); }
            set { SetValue(StarTip3Property, value); }
        }

        /// <summary>
        /// 4颗星的提示
        /// </summary>
        public string StarTip4
        {
            get { return (string)GetValue(StarTip4Property); }
            set { SetValue(StarTip4Property, value); }
        }

        /// <summary>
        /// 5颗星的提示
        /// </summary>
        public string StarTip5
        {
            get { return (string)GetValue(StarTip5Property); }
            set { SetValue(StarTip5Property, value); }
        }

        /// <summary>
        /// 星级
        /// </summary>
        public double StarLevel
        {
            // Defaults to NaN until a click or a repaint assigns it. Every change recomputes
            // EvaluationScore through OnStarLevelPropertyChanged.
            get { return (double)GetValue(StarLevelProperty); }
            set { SetValue(StarLevelProperty, value); }
        }

        /// <summary>
        /// 每星分值
        /// </summary>
        public double ScorePerStar
        {
            // Defaults to 2, so five stars span 0 to 10 points. It has no change callback, so
            // changing it alone recomputes nothing until StarLevel or EvaluationScore next
            // changes.
            get { return (double)GetValue(ScorePerStarProperty); }
            set { SetValue(ScorePerStarProperty, value); }
        }

        /// <summary>
        /// 评价分数
        /// </summary>
        public double EvaluationScore
        {
            // Defaults to 0. Any change, whether set from outside or derived from StarLevel,
            // repaints the stars through OnEvaluationScorePropertyChanged.
            get { return (double)GetValue(EvaluationScoreProperty); }
            set { SetValue(EvaluationScoreProperty, value); }
        }

        /// <summary>
        /// 评价内容
        /// </summary>
        public string EvaluationContent
        {
            get { return (string)GetValue(EvaluationContentProperty); }
            set { SetValue(EvaluationContentProperty, value); }
        }

        #endregion

        #region 星级PropertyChanged事件处理程序

        /// <summary>
        /// 星级PropertyChanged事件处理程序
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnStarLevelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared by all instances, so the instance being changed
            // comes from d.
            EvaluationControl control = d as EvaluationControl;

            if (control != null)
            {
                // Example: StarLevel 4 with ScorePerStar 2 gives EvaluationScore 8, whose own
                // callback then paints four full stars. A NaN StarLevel yields a NaN score.
                control.EvaluationScore = control.StarLevel * control.ScorePerStar;
            }
        }

        #endregion

        #region 设置只读属性

        /// <summary>
        /// 只读PropertyChanged事件处理程序
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnIsReadOnlyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region 设置评价分数

        /// <summary>
        /// 评价分数PropertyChanged事件处理程序
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnEvaluationScorePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as EvaluationControl;

            if (control == null)
            {
                return;
            }

            // Before loading, the template content may not be in the visual tree yet, so the
            // PART_ImgPanel lookup would find nothing. In that case the repaint waits for Loaded.
            if (control.IsLoaded)
            {
                EvaluationControl.SetEvaluationScore(control);
            }
            else
            {
                // The handler reads the score when Loaded fires, not when it was attached, so it
                // paints the latest value. Each change made before loading attaches its own
                // handler.
                control.Loaded += (sender1, e1) => EvaluationControl.SetEvaluationScore(control);
            }
        }

        #endregion

        #region 获得子节点

        /// <summary>
        /// 获得子节点
        /// 
        /// VisualTreeHelper.GetChild 和 LogicalTreeHelper.GetChildren、 VisualTreeHelper.GetParent 和 LogicalTreeHelper.GetParent 方法之间有所不同。
        /// 
        /// VisualTreeHelper 的方法依赖于“可视化树”（该树有时称作“完整树”）的内容。此树包括样式的使用情况和每个自定义控件的内部组成部分。窗口的可视化树通常相当大。
        /// 
        /// LogicalTreeHelper 的方法绕开完整树，依赖于窗口的“逻辑树”。逻辑树通常可以很好地反映您在编写标记所看到的，并且不显示控件中看不到的其他逻辑树级别。
        /// 
        /// 使用LogicalTreeHelper获取XAML定义的节点树，隐藏内部节点树
        /// </summary>
        /// <param name="root"></param>
        /// <param name="strNameToFind"></param>
        /// <returns></returns>
        public static DependencyObject GetChildByName(DependencyObject root, string strNameToFind)
        {
            var childs = LogicalTreeHelper.GetChildren(root);

            foreach (var child in childs)
            {
                var childObject = child as DependencyObject;

                // LogicalTreeHelper.GetChildren can yield objects that are not DependencyObjects,
                // such as strings. The cast skips those.
                if (childObject != null)
                {
                    // Matches on the element's type name (DependencyObjectType.Name), not its Name
                    // property, so the first descendant of that type in depth-first order is
                    // returned.
                    if (childObject.DependencyObjectType.Name == strNameToFind)
                    {
                        return childObject;
                    }
                    else
                    {
                        // Each child's whole subtree is searched before the next sibling. A null
                        // result means nothing below root matched.
                        DependencyObject resultChild = EvaluationControl.GetChildByName(childObject, strNameToFind);

                        if (resultChild != null)
                        {
                            return resultChild;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 获得子节点
        /// 使用VisualTreeHelper获取UserControl模板定义的节点树
        /// </summary>
        /// <param name="root"></param>
        /// <param name="strNameToFind"></param>
        /// <returns></returns>
        public static DependencyObject GetVisualChildByName(DependencyObject root, string strNameToFind)
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(root);

            for (int i = 0; i < childrenCount; ++i)
            {
                var child = VisualTreeHelper.GetChild(root, i);

                // Compares the visual child's Name property. The search is depth-first pre-order,
                // so the first match in that order wins, and a null result means no match anywhere
                // below root.
                if (child.GetValue(FrameworkElement.NameProperty).ToString() == strNameToFind)
                {
                    return child;
                }
                else
                {
                    DependencyObject resultChild = EvaluationControl.GetVisualChildByName(child, strNameToFind);

                    if (resultChild != null)
                    {
                        return resultChild;
                    }
                }
            }

            return null;
        }

        #endregion

        #region 设置星级显示

        #region 将所有图片设置为常态
        /// <summary>
        /// 将所有图片设置为常态
        /// </summary>
        /// <param name="sender"></param>
        private void UnSetAllImage(Image sender)
        {
            // Resets every Image under the sender's visual parent, the sender included, to the
            // empty star. Non-Image siblings are ignored.
            var parent = VisualTreeHelper.GetParent(sender);

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i) as Image;

                if (child != null)
                {
                    // The pack URI names a resource inside the Quabevo.Special.Theme assembly, so
                    // that assembly must be loadable at run time. Each image gets its own new
                    // BitmapImage.
                    child.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/Controls/starEmpty.png", UriKind.Absolute));
                }
            }
        }

        #endregion

        #region 设置星级
        /// <summary>
        /// 设置星级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="iEvaluationValue"></param>
        private void SetImage(Image sender, double iEvaluationValue)
        {
            // Paints whole stars only, never a half star. Each sibling Image whose trailing digit
            // is at most the level gets the full star, the rest the empty one. For example, level
            // 3 fills ImgStarNo1 to ImgStarNo3 and empties 4 and 5.
            var parent = VisualTreeHelper.GetParent(sender);

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i) as Image;

                if (child != null)
                {
                    // The last character of the name is taken as the star number, so names must
                    // end in one digit. Convert.ToInt32 throws FormatException on a non-digit.
                    string sImageName = child.Name.Substring(child.Name.Length - 1, 1);

                    if (Convert.ToInt32(sImageName) <= iEvaluationValue)
                    {
                        child.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/Controls/starFull.png", UriKind.Absolute));
                    }
                    else
                    {
                        child.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/Controls/starEmpty.png", UriKind.Absolute));
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// 设置评价分数
        /// </summary>
        /// <param name="control"></param>
        private static void SetEvaluationScore(EvaluationControl control)
        {
            // Returns without painting when PART_ImgPanel is not found or is not a DockPanel.
            DependencyObject imgPanelObject = GetVisualChildByName(control, "PART_ImgPanel");

            var imgPanel = imgPanelObject as DockPanel;


            if (imgPanel != null)
            {
                int childrenCount = VisualTreeHelper.GetChildrenCount(imgPanel);

                for (int i = 0; i < childrenCount; i++)
                {
                    var image = VisualTreeHelper.GetChild(imgPanel, i) as Image;

                    // With ScorePerStar 0, a score of 0 gives NaN and every comparison below is
                    // false, so all stars are empty. A positive score gives positive infinity, so
                    // all stars are full.
                    double dStarLevel = control.EvaluationScore / control.ScorePerStar;

                    if (!control.IsReadOnly)
                    {
                        // Writing StarLevel back keeps it in step with a score set from outside.
                        // Its callback sets EvaluationScore to dStarLevel times ScorePerStar,
                        // normally the same value, so the dependency property sees no change and
                        // the cycle stops. In read-only mode StarLevel keeps its old value.
                        control.StarLevel = dStarLevel;
                    }

                    if (image != null)
                    {
                        int imageId = Convert.ToInt32(image.Name.Substring(image.Name.Length - 1, 1));

                        // Example: score 7 with ScorePerStar 2 gives 3.5. Stars 1 to 3 give a
                        // difference of at most 0 and are full, star 4 gives 0.5 and is half, and
                        // star 5 gives 1.5 and is empty.
                        if (imageId - dStarLevel <= 0)
                        {
                            image.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/Controls/starFull.png", UriKind.Absolute));
                        }
                        else if (imageId - dStarLevel <= 0.5)
                        {
                            image.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/Controls/starHalf.png", UriKind.Absolute));
                        }
                        else
                        {
                            image.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/Controls/starEmpty.png", UriKind.Absolute));
                        }
                    }
                }
            }
        }
        #endregion

        #region 图片单击事件处理
        /// <summary>
        /// 图片单击事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImgStar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var image = sender as Image;
            // Clicks do nothing in read-only mode. Otherwise the clicked image's name picks the
            // level, and any other name sets it to 0, which paints every star empty.
            if (image != null && !IsReadOnly)
            {
                switch (image.Name)
                {
                    case "ImgStarNo1": this.StarLevel = 1; break;
                    case "ImgStarNo2": this.StarLevel = 2; break;
                    case "ImgStarNo3": this.StarLevel = 3; break;
                    case "ImgStarNo4": this.StarLevel = 4; break;
                    case "ImgStarNo5": this.StarLevel = 5; break;
                    default: this.StarLevel = 0; break;
                }

                // Setting StarLevel has already updated EvaluationScore and, once loaded,
                // repainted the panel. SetImage then repaints the clicked image's siblings
                // directly, which for the whole levels 0 to 5 used here gives the same stars.
                this.SetImage(image, this.StarLevel);
            }
        }
        #endregion

        #region INotifyPropertyChanged 成员，用于将对象属性绑定到界面上

        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Raises PropertyChanged with the given name only when at least one handler is
            // attached.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
