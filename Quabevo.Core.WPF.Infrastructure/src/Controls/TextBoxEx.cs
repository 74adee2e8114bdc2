/*
 * Extends TextBox with bindable options for input filtering, focus behaviour, a watermark and a
 * multiline height. Setting FilterMode applies per-mode defaults (watermark, select-all on focus,
 * a MaxLength for rates) once the box is loaded. It also switches off the input method and hooks a
 * static TextChanged handler, which rewrites Text to the characters the chosen mode allows and
 * shifts the caret by the change in length. Focus and mouse overrides decide whether gaining focus
 * selects all text or moves the caret to the end. The lost-focus override can write Text again so
 * that its value passes through the change handlers once more.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;using System.Windows;using System.Windows.Controls;using System.Windows.Controls.Primitives;using System.Windows.Input;using System.Windows.Media;using Quabevo.Core.Infrastructure.Extensions;using Quabevo.Core.WPF.Infrastructure.ValidatorRules;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Linq;
using System.Text.RegularExpressions;
namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// 自定义的文本框，可以继续扩展
    /// </summary>
    public class TextBoxEx : TextBox, IElementValidationRule
    {
        #region Define Dependency Properties

        /// <summary>
        /// 激活校验属性
        /// </summary>
        public static readonly DependencyProperty IsEnableValidateProperty =
            DependencyProperty.Register("IsEnableValidate", typeof(bool), typeof(TextBoxEx), new UIPropertyMetadata(false));

        /// <summary>
        /// 单纯文本展示
        /// </summary>
        public static readonly DependencyProperty IsDisplayTextModeProperty =
            DependencyProperty.Register("IsDisplayTextMode", typeof(bool), typeof(TextBoxEx), new UIPropertyMetadata(false));

        /// <summary>
        /// 是否增加正负号前缀显示
        /// </summary>
        public static readonly DependencyProperty IsDisplaySignTextProperty =
            DependencyProperty.Register("IsDisplaySignText", typeof(bool), typeof(TextBoxEx), new UIPropertyMetadata(true));

        /// <summary>
        /// 显示模式下，普通文本的排列方式
        /// </summary>
        public static readonly DependencyProperty DisplayHorizontalAlignmentProperty =
            DependencyProperty.Register("DisplayHorizontalAlignment", typeof(HorizontalAlignment), typeof(TextBoxEx), new UIPropertyMetadata(HorizontalAlignment.Left));

        /// <summary>
        /// 允许多行输入时的高度
        /// </summary>
        public static readonly DependencyProperty MultilineHeightProperty =
            DependencyProperty.Register("MultilineHeight", typeof(double), typeof(TextBoxEx), new UIPropertyMetadata(double.NaN, OnMultilineHeightChanged));

        /// <summary>
        /// 是否处于多行模式，判读威力MultilineHeight的属性如果赋值，自动判断为是否多行
        /// </summary>
        private bool isMultilineMode;

        /// <summary>
        /// 是否启用失去焦点时替换值方式，已经开发的应用都是直接退出文本框就更新，而不是发生改变才更新，所以为了避免直接修改代码，添加一个控制属性
        /// </summary>
        public static readonly DependencyProperty IsEnableLostFocusReplaceTextProperty =
          DependencyProperty.Register("IsEnableLostFocusReplaceText", typeof(bool), typeof(TextBoxEx), new UIPropertyMetadata(false));


        /// <summary>
        /// 过滤模式
        /// </summary>
        public static readonly DependencyProperty FilterModeProperty =
          DependencyProperty.Register("FilterMode", typeof(FilterMode), typeof(TextBoxEx), new UIPropertyMetadata(FilterMode.None, OnFilterModeChanged));
        /// <summary>
        /// Has a private setter: AttachEvent sets it to true for any FilterMode other than None and
        /// to false for None.
        /// </summary>
        public static readonly DependencyProperty IsFilterModeProperty =
          DependencyProperty.Register("IsFilterMode", typeof(bool), typeof(TextBoxEx), new UIPropertyMetadata(false));

        /// <summary>
        /// 获取焦点时全选属性
        /// </summary>
        public static readonly DependencyProperty SelectAllOnGotFocusProperty =
        DependencyProperty.Register("SelectAllOnGotFocus", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false));
        /// <summary>
        /// 加载后自动获取焦点
        /// </summary>
        public static readonly DependencyProperty AutoFocusProperty =
        DependencyProperty.Register("AutoFocus", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false, OnAutoFocusChanged));
        /// <summary>
        /// 水印属性
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
          DependencyProperty.Register("Watermark", typeof(object), typeof(TextBoxEx), new UIPropertyMetadata(null));

        /// <summary>
        /// Backing field for IsValidateText; since that is a plain CLR property, it can't be a
        /// binding target.
        /// </summary>
        private bool _isValidateText;

        /// <summary>
        /// 水印模板，wpfToolkit没有该属性支持
        /// </summary>
        public static readonly DependencyProperty WatermarkTemplateProperty =
          DependencyProperty.Register("WatermarkTemplate", typeof(DataTemplate), typeof(TextBoxEx), new UIPropertyMetadata(null));
        #endregion

        #region Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        static TextBoxEx()
        {
            // Makes the control take the default style keyed to TextBoxEx rather than the TextBox
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxEx),
                new FrameworkPropertyMetadata(typeof(TextBoxEx)));
        }
        #endregion

        #region Properties
        /// <summary>
        /// 激活校验属性
        /// </summary>
        public bool IsEnableValidate
        {
            get
            {
                return (bool)GetValue(IsEnableValidateProperty);
            }
            set
            {
                SetValue(IsEnableValidateProperty, value);
            }
        }

        /// <summary>
        /// 单纯文本展示
        /// </summary>
        public bool IsDisplayTextMode
        {
            get
            {
                return (bool)GetValue(IsDisplayTextModeProperty);
            }
            set
            {
                SetValue(IsDisplayTextModeProperty, value);
            }
        }
        /// <summary>
        /// 是否增加正负号前缀显示
        /// </summary>
        public bool IsDisplaySignText
        {
            get
            {
                return (bool)GetValue(IsDisplaySignTextProperty);
            }
            set
            {
                SetValue(IsDisplaySignTextProperty, value);
            }
        }
        /// <summary>
        /// 显示模式下，普通文本的排列方式
        /// </summary>
        public HorizontalAlignment DisplayHorizontalAlignment
        {
            get
            {
                return (HorizontalAlignment)GetValue(DisplayHorizontalAlignmentProperty);
            }
            set
            {
                SetValue(DisplayHorizontalAlignmentProperty, value);
            }
        }
        /// <summary>
        /// 允许多行输入时的高度
        /// </summary>
        public double MultilineHeight
        {
            get
            {
                return (double)GetValue(MultilineHeightProperty);
            }
            set
            {
                SetValue(MultilineHeightProperty, value);
            }
        }

        /// <summary>
        /// 是否处于多行模式，判读威力MultilineHeight的属性如果赋值，自动判断为是否多行
        /// </summary>
        public bool IsMultilineMode
        {
            get { return isMultilineMode; }
        }
        /// <summary>
        /// 多行模式的属性更改后，激活事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        static void OnMultilineHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any non-NaN MultilineHeight turns multiline mode on and adds a Loaded handler that
            // sets Height to NaN, so the box sizes to its content. NaN, the default, turns the
            // mode off. Handlers added this way stay attached, so each non-NaN assignment adds one
            // more, and a later Loaded still resets Height after the mode has gone off.
            d.SaftyInvoke<TextBoxEx>(t =>
                {
                    if (!double.IsNaN(t.MultilineHeight))
                    {
                        t.isMultilineMode = true;
                        t.Loaded += delegate
                        {
                            //设置为自动高度，
                            t.Height = Double.NaN;
                        };
                    }
                    else
                    {
                        t.isMultilineMode = false;
                    }
                });
        }



        /// <summary>
        /// 是否在失去焦点时，启用过滤替换
        /// </summary>
        public bool IsEnableLostFocusReplaceText
        {
            get
            {
                return (bool)GetValue(IsEnableLostFocusReplaceTextProperty);
            }
            set
            {
                SetValue(IsEnableLostFocusReplaceTextProperty, value);
            }
        }
        /// <summary>
        /// 清空过滤格式化是否成功
        /// </summary>
        public bool IsClearStringFormatSuccess
        {
            get;
            private set;
        }

        /// <summary>
        /// 过滤模式属性
        /// </summary>
        public FilterMode FilterMode
        {
            get { return (FilterMode)GetValue(FilterModeProperty); }
            set { SetValue(FilterModeProperty, value); }
        }
        private static void OnFilterModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SaftyInvoke<TextBoxEx>(t =>
            {

                // When the box is already loaded, the mode settings apply at once. Otherwise they
                // wait for Loaded, which can fire again if the element is loaded anew, and each
                // time it runs AttachEvent again.
                if (t.IsLoaded)
                {
                    AttachEvent(t);
                }
                else
                {
                    t.Loaded += delegate(object s, RoutedEventArgs e1)
                        {
                            AttachEvent(t);
                        };
                }
            });

        }
        private static void AttachEvent(TextBoxEx t)
        {
            // Currency and SignedQuantity supply their sample watermark only when none is set, so
            // a watermark given elsewhere is kept. Each mode listed in this switch turns on
            // SelectAllOnGotFocus, while Integer, TelePhone and LetterAndNumber fall to default
            // and leave that property as it was.
            switch (t.FilterMode)
            {
                case FilterMode.Currency:
                    if (t.Watermark == null)
                    {
                        t.Watermark = "0.00";
                    }
                    t.SelectAllOnGotFocus = true;
                    break;

                case FilterMode.Price:
                case FilterMode.Quantity:
                    t.SelectAllOnGotFocus = true;
                    break;
                case FilterMode.TaxRate:
                    // TaxRate allows two characters. DiscountRate's three characters fit "100",
                    // the ceiling the text filter clamps to.
                    t.MaxLength = 2;
                    t.SelectAllOnGotFocus = true;
                    break;
                case FilterMode.DiscountRate:
                    t.MaxLength = 3;
                    t.SelectAllOnGotFocus = true;
                    break;

                case FilterMode.SignedQuantity:
                    if (t.Watermark == null)
                    {
                        t.Watermark = "0.000";
                    }
                    t.SelectAllOnGotFocus = true;
                    break;
                default:
                    break;
            }
            if (t.FilterMode == FilterMode.None)
            {
                t.IsFilterMode = false;
            }
            else
            {
                t.IsFilterMode = true;
            }
            // The input method is switched off and the filter handler is hooked for every mode,
            // None included. The handler reads FilterMode on each change, so with None it filters
            // nothing.
            InputMethod.SetIsInputMethodEnabled(t, false);
            t.TextChanged += new TextChangedEventHandler(t_TextChanged);
        }

        public bool IsFilterMode
        {
            get { return (bool)GetValue(IsFilterModeProperty); }
            private set { SetValue(IsFilterModeProperty, value); }
        }
        /// <summary>
        /// 整数长度
        /// </summary>
        public int IntegerLength
        {
            get;
            set;
        }
        /// <summary>
        /// 小数长度
        /// </summary>
        public int  DecimalLength
        {
            get { return decimalLength; }
            set { decimalLength = value; }
        }
        /// <summary>
        /// 文本改变时，表单验证的内容监测
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void t_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Being static, it reaches the box only through sender. When the cleaned text differs
            // from what was typed, assigning it raises TextChanged again, and the handler runs
            // once more on the cleaned string.
            TextBoxEx t = sender as TextBoxEx;
            switch (t.FilterMode)
            {
                case FilterMode.None:
                    break;
                case FilterMode.Quantity:
                case FilterMode.Currency:
                case FilterMode.Price://数量，货币，单价等无符号小数型数据需要如下类似的过滤
                  {
                     // Unsigned decimals: the text is trimmed, full-width characters are made
                     // half-width, and everything but digits and '.' is dropped, so '-' and
                     // letters vanish here.
                     string newText1 = SBCToDBC(t.Text.Trim());
                     newText1 = Regex.Replace(newText1, "[^\\d.\\d]", string.Empty);
                     // A text made of a leading '.' followed only by digits gets its first '.'
                     // replaced by "0.", so ".5" becomes "0.5".
                     Regex reg1 = new Regex("^\\.(\\d+)*$");
                    Regex regFirst = new Regex(@"[\.]");
                    if (reg1.IsMatch(newText1))
                    {
                        newText1 = regFirst.Replace(newText1, "0.", 1);
                    }
                    //只允许一个小数点
                    if (newText1.IndexOf('.')!=-1&&newText1.IndexOf('.') != newText1.LastIndexOf('.'))
                    {
                        Regex regSecond = new Regex(@"[\.]");
                        // With two or more dots, the Replace that starts just after the first dot
                        // removes only the next dot: "1.2.3" becomes "1.23". A third dot is
                        // removed on the pass that the new Text assignment triggers.
                        int indexOfPoint = newText1.IndexOf('.') + 1;
                        newText1 = regSecond.Replace(newText1, string.Empty, 1, indexOfPoint);
                    }
                    //验证小数横线
                    if (newText1.IndexOf('-')!=-1&&newText1.IndexOf('-') != newText1.LastIndexOf('-'))
                    {
                        Regex regThref = new Regex(@"[\-]");

                        int indexOfPoint = newText1.IndexOf('-') + 1;
                        newText1 = regThref.Replace(newText1, string.Empty, 1, indexOfPoint);
                    }
                    //保持光标位置不变
                    int leftTextLength1 = t.SelectionStart;
                    // SelectionStart is read before Text is assigned, because the assignment moves
                    // the caret. The caret is then shifted by the change in length and kept at 0
                    // or above. Typing 'a' into "123" to make "12a3" leaves the caret at 3; the
                    // filter gives "123", a change of -1, so the caret returns to 2. For ".5"
                    // turning into "0.5", the change is +1 and the caret moves one place right.
                    int changedLength1 = newText1.Length - t.Text.Length;
                    t.Text = newText1;
                    t.SelectionStart = leftTextLength1 + changedLength1 > 0 ? leftTextLength1 + changedLength1 : 0;
                    break;
                  }
                case FilterMode.Integer://整数，只允许输入数字
                   {
                      // Full-width digits are converted before \D strips every other character, so
                      // "１２a" becomes "12".
                      string  newText2 = SBCToDBC(t.Text.Trim());
                        Regex reg2 = new Regex(@"\D");
                            newText2 = reg2.Replace(newText2, string.Empty);
                            int leftTextLength2 = t.SelectionStart;
                            int changedLength2= newText2.Length - t.Text.Length;
                            t.Text = newText2;
                            t.SelectionStart = leftTextLength2 + changedLength2 > 0 ? leftTextLength2 + changedLength2 : 0;
                      break;
                   }
                case Controls.FilterMode.TelePhone://电话
                   {
                      // Phone numbers keep digits and '-' only, in any count and position.
                      string  newText2 = SBCToDBC(t.Text.Trim());
                        Regex reg2 = new Regex(@"[^0-9\-]+");
                        newText2 = reg2.Replace(newText2, string.Empty);
                        int leftTextLength2 = t.SelectionStart;
                        int changedLength2 = newText2.Length - t.Text.Length;
                        t.Text = newText2;
                        t.SelectionStart = leftTextLength2 + changedLength2 > 0 ? leftTextLength2 + changedLength2 : 0;
                        break;
                   }
                case FilterMode.LetterAndNumber://uid用户名
                   {
                      // No width conversion happens here, so full-width letters and digits are
                      // dropped rather than made half-width; only ASCII letters and digits remain.
                      string  newText2 = t.Text.Trim();
                        Regex reg2 = new Regex(@"[^a-zA-Z0-9]+");
                        newText2 = reg2.Replace(newText2, string.Empty);
                        int leftTextLength2 = t.SelectionStart;
                        int changedLength2 = newText2.Length - t.Text.Length;
                        t.Text = newText2;
                        t.SelectionStart = leftTextLength2 + changedLength2 > 0 ? leftTextLength2 + changedLength2 : 0;
                        break;
                   }               
                case FilterMode.TaxRate://长度限制2位数字，且只显示位数内容
                     {
                      // Digits only; the two-character length comes from the MaxLength set in
                      // AttachEvent.
                      string  newText2 = SBCToDBC(t.Text.Trim());
                        Regex reg2 = new Regex(@"[^0-9]+");
                        newText2 = reg2.Replace(newText2, string.Empty);
                        int leftTextLength2 = t.SelectionStart;
                        int changedLength2 = newText2.Length - t.Text.Length;
                        t.Text = newText2;
                        t.SelectionStart = leftTextLength2 + changedLength2 > 0 ? leftTextLength2 + changedLength2 : 0;
                        break;
                     }
                case Controls.FilterMode.DiscountRate:
                    {
                        string newText2 = SBCToDBC(t.Text.Trim());
                        Regex reg2 = new Regex(@"[^0-9]+");
                        newText2 = reg2.Replace(newText2, string.Empty);
                        // A value above 100 is clamped, so "150" becomes "100". The caret goes to
                        // the end of the filtered digits rather than back to where it was.
                        if (newText2.IsNotNullOrEmpty()&&int.Parse(newText2)>100)
                        {
                            t.Text = "100";
                        }
                        else
                        {
                            t.Text = newText2 ;
                        }
                        t.SelectionStart = newText2.Length;
                       break;
                    }
                case FilterMode.SignedQuantity:
                    {
                        // Signed decimals: the steps match the unsigned branch, except that '-'
                        // survives the first filter.
                        string newText1 = SBCToDBC(t.Text.Trim());
                        newText1 = Regex.Replace(newText1, "[^-\\d.\\d]", string.Empty);
                        Regex reg1 = new Regex("^-?\\.(\\d+)*$");
                        Regex regFirst = new Regex(@"[-?\.]");
                        // regFirst matches the first '-', '?' or '.'. So "-.5" has its '-'
                        // replaced by "-0.", giving "-0..5", and the dot rule below then removes
                        // the extra dot to leave "-0.5"; ".5" simply becomes "0.5".
                        if (reg1.IsMatch(newText1))
                        {
                            newText1 = regFirst.Replace(newText1, newText1.StartsWith("-") ? "-0." : "0.", 1);
                        }
                        //只允许一个小数点
                        if (newText1.IndexOf('.') != -1 && newText1.IndexOf('.') != newText1.LastIndexOf('.'))
                        {
                            Regex regSecond = new Regex(@"[\.]");
                            int indexOfPoint = newText1.IndexOf('.') + 1;
                            newText1 = regSecond.Replace(newText1, string.Empty, 1, indexOfPoint);
                        }
                        //验证小数横线
                        if (newText1.IndexOf('-') != -1 && newText1.IndexOf('-') != newText1.LastIndexOf('-'))
                        {
                            // Only the first '-' is kept, wherever it stands: "-1-2" becomes
                            // "-12", while "1-2" stays as it is.
                            Regex regThref = new Regex(@"[\-]");

                            int indexOfPoint = newText1.IndexOf('-') + 1;
                            newText1 = regThref.Replace(newText1, string.Empty, 1, indexOfPoint);
                        }
                        //保持光标位置不变
                        int leftTextLength1 = t.SelectionStart;
                        int changedLength1 = newText1.Length - t.Text.Length;
                        t.Text = newText1;
                        t.SelectionStart = leftTextLength1 + changedLength1 > 0 ? leftTextLength1 + changedLength1 : 0;
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Full-width forms U+FF01 to U+FF5E map to ASCII 0x21 to 0x7E by subtracting 65248, and
        /// the ideographic space U+3000 (12288) becomes a plain space. For example, full-width '１'
        /// (65297) becomes '1' (49). All other characters pass unchanged.
        /// </summary>
        private static String SBCToDBC(String input)
        {
            //全角（双字节）转半角（单字节）
            char[] temp = input.ToCharArray();
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i] == 12288) // 全角空格 
                {
                    temp[i] = (char)' ';
                }
                else if (temp[i] > 65280 && temp[i] < 65375)
                {
                    temp[i] = (char)(temp[i] - 65248);
                }
            }
            return new String(temp);
        }
        private int decimalLength;
        #endregion

        /// <summary>
        /// Gets the value if select all on gotfocus.
        /// </summary>
        /// <value>if should select all on gotfocus then <c>true</c> otherwise <c>false</c>.</value>
        public bool SelectAllOnGotFocus
        {
            get { return (bool)GetValue(SelectAllOnGotFocusProperty); }
            set { SetValue(SelectAllOnGotFocusProperty, value); }
        }

        public bool AutoFocus
        {
            get { return (bool)GetValue(AutoFocusProperty); }
            set { SetValue(AutoFocusProperty, value); }
        }

        // The box takes the keyboard focus once it is loaded, while AutoFocus is still set then.
        private static void OnAutoFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Each switch of AutoFocus to true adds one more Loaded handler and none is removed,
            // so every later Loaded event tries to focus the box again while AutoFocus is set.
            d.SaftyInvoke<TextBoxEx>(t =>
                {
                    if (t.AutoFocus)
                    {
                        t.Loaded += delegate { if (t.AutoFocus) { t.Focus(); } };
                    }
                });
        }


        /// <summary>
        /// 已被wpftoolkit进行了包含
        /// </summary>
        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }


        public bool IsValidateText
        {
            get { return _isValidateText; }
            set
            {
                // The assignment is skipped whenever the IsNullOrEmpty extension reports true for
                // the value.
                if (value.IsNullOrEmpty())
                {
                    return;
                }
                _isValidateText = value;
            }
        }

        public DataTemplate WatermarkTemplate
        {
            get { return (DataTemplate)GetValue(WatermarkTemplateProperty); }
            set { SetValue(WatermarkTemplateProperty, value); }
        }


        private HorizontalAlignment _prewContentAlignment;
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Select-all takes precedence and returns before the caret can be moved to the end.
            if (this.SelectAllOnGotFocus)
            {
                this.SelectAll();
                return; 
            }
            //默认展示后，偏移到文本末尾，而非打开还是左侧展示
            if (!string.IsNullOrEmpty(this.Text))
            {
                this.Select(Text.Length, 0);
            }
        }
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            //如果有过滤替换值得情形，修改绑定值方式
            if (IsEnableLostFocusReplaceText && this.Text.IsNotNullOrEmpty())
            {
                // Writing "" and then the old value changes Text twice, so TextChanged handlers,
                // the filter included, run on the current value again before base handling.
                // Nothing happens when the property is off or the text is empty.
                string currentValue = this.Text;
                this.Text = "";
                this.Text = currentValue;
            }
            base.OnLostFocus(e);
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
        }
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            switch (e.ClickCount)
            {
                case 1:
                    // A first click on an unfocused box with SelectAllOnGotFocus set is marked
                    // handled, which stops the bubbling mouse-down from reaching ordinary
                    // handlers. Focus then triggers OnGotFocus, which selects all, and base still
                    // runs with Handled already set.
                    if (!IsKeyboardFocused)
                    {
                        if (this.SelectAllOnGotFocus)
                        {

                            e.Handled = true;//阻止全局到文本末端，借此定义单击为全局选择，所以全局选择属性更为重要
                            this.Focus();
                        }
                    }
                    base.OnPreviewMouseLeftButtonDown(e);
                    break;

                // A triple click selects all text and is marked handled. A double click returns
                // without calling base, and so do four or more clicks, which match no case.
                case 3:
                    this.Select(0, this.Text.Length);
                    e.Handled = true;
                    break;
                case 2:
                    break;
            }
        }
    }
}
