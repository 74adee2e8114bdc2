/*
 * Collapses an element when two strings match, through two separate paths. As a Behavior on a
 * FrameworkElement, it compares ComparedTextString with CompareTextString once, in OnAttached. If
 * they are equal it collapses CollapsedElement, or the associated element when CollapsedElement is
 * unset; otherwise it makes that element visible. As the CompareText attached property on a
 * TextBlock, TextBox or ComboBox, it waits for that control's Loaded event and collapses the
 * control itself when its Text equals the given value. Neither path reacts to later changes of the
 * strings: the behavior's properties have no change callbacks, and the attached form checks again
 * only on Loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    /// <summary>
    /// 基于TextBlock文本的控件显隐藏行为
    /// </summary>
    public class CompareTextForVisibleBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// 要显示或隐藏的控件
        /// </summary>
        public FrameworkElement SelfElement { get; set; }

        /// <summary>
        /// 对比的文本
        /// </summary>
        public string TextString { get; set; }
        /// <summary>
        /// 要对比的文本依赖项属性，如果比对文本到TextBlock,其他控件需添加此依赖项属性
        /// </summary>
        public static readonly DependencyProperty CompareTextStringProperty =
            DependencyProperty.Register("CompareTextString", typeof(string), typeof(CompareTextForVisibleBehavior),
                                        new UIPropertyMetadata(null));
        //文本依赖项属性
        public static readonly DependencyProperty ComparedTextStringProperty =
            DependencyProperty.Register("ComparedTextString", typeof(string), typeof(CompareTextForVisibleBehavior),
                                        new UIPropertyMetadata(null));
        /// <summary>
        /// Element whose Visibility is set. When it is left null, OnAttached uses AssociatedObject
        /// instead, so there is always an element to act on.
        /// </summary>
        public static readonly DependencyProperty CollapsedElementProperty =
            DependencyProperty.Register("CollapsedElement", typeof(FrameworkElement), typeof(CompareTextForVisibleBehavior),
                                        new UIPropertyMetadata(null));

        /// <summary>
        /// 绑定的控件
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            if (CollapsedElement == null)
                CollapsedElement = AssociatedObject;
            // Plain string equality is used. Equal values, including both null, collapse the
            // element; anything else sets it to Visible, replacing any Visibility set in markup.
            // Example: "0" and "0" collapse it, while "0" and "1" show it.
            CollapsedElement.Visibility = ComparedTextString == CompareTextString ? Visibility.Collapsed : Visibility.Visible;
        }
        /// <summary>
        /// 要对比的文本
        /// </summary>
        public string CompareTextString
        {
            get { return (string)GetValue(CompareTextStringProperty); }
            set { SetValue(CompareTextStringProperty, value); }
        }
        /// <summary>
        /// 对比的其他控件文本
        /// </summary>
        public string ComparedTextString
        {
            get { return (string)GetValue(ComparedTextStringProperty); }
            set { SetValue(ComparedTextStringProperty, value); }
        }
        /// <summary>
        /// 当对比结果相同时要显示或隐藏的控件
        /// </summary>
        public FrameworkElement CollapsedElement
        {
            get { return (FrameworkElement)GetValue(CollapsedElementProperty); }
            set { SetValue(CollapsedElementProperty, value); }
        }
        /// <summary>
        /// Attached string; CompareStringChange runs on each change and does all the work.
        /// </summary>
        public static readonly DependencyProperty CompareTextProperty =
  DependencyProperty.RegisterAttached("CompareText", typeof(string), typeof(CompareTextForVisibleBehavior), new UIPropertyMetadata(null, CompareStringChange));
        public static string GetCompareText(DependencyObject obj)
        {
            return (string)obj.GetValue(CompareTextProperty);
        }

        public static void SetCompareText(DependencyObject obj, string value)
        {
            obj.SetValue(CompareTextProperty, value);
        }

        /// <summary>
        /// 依赖项属性加载
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void CompareStringChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Clearing the value to null returns here without touching the control.
            if (e.NewValue == null)
                return;
            // Only these three control types are handled; on any other element the property has no
            // effect.
            if (!(d is TextBlock) && !(d is TextBox) && !(d is ComboBox))
                return;
            d.SaftyInvoke<FrameworkElement>(element =>
                                                {
                                                    // Each non-null change adds another Loaded handler.
                                                    // Each handler compares against the e.NewValue
                                                    // captured when it was added, not against the
                                                    // property's current value.
                                                    element.Loaded += (param0, param1) =>
                                                                          {
                                                                              string text = string.Empty;
                                                                              if (d is TextBlock)
                                                                                  text = d.SaftyGetProperty((TextBlock txt) => txt.Text);
                                                                              else if (d is TextBox)
                                                                                  text = d.SaftyGetProperty((TextBox txt) => txt.Text);
                                                                              else if (d is ComboBox)
                                                                                  text = d.SaftyGetProperty((ComboBox cmb) => cmb.Text);
                                                                              else
                                                                                  return;
                                                                              // string.Equals(object) is true only for a string
                                                                              // with exactly the same characters, compared
                                                                              // ordinally and case-sensitively. Text "Yes" against
                                                                              // "Yes" collapses the control, while "yes" leaves it
                                                                              // Visible.
                                                                              element.Visibility = text.Equals(e.NewValue) ? Visibility.Collapsed : Visibility.Visible;
                                                                          };
                                                }
                );
        }
    }
}
