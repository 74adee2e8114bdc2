/*
 * A radio button that carries three independent flags, IsRecommend, IsNew and IsHot, each false by
 * default, for its style to show. It adds no behaviour of its own, so grouping and checking work
 * as in RadioButton, and the flags have no change callbacks.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public class RecommendButton : RadioButton
    {
        #region Dependency Properties

        public static readonly DependencyProperty IsRecommendProperty =
            DependencyProperty.Register("IsRecommend", typeof(bool), typeof(RecommendButton), new UIPropertyMetadata(false));

        public bool IsRecommend
        {
            get { return (bool)GetValue(IsRecommendProperty); }
            set { SetValue(IsRecommendProperty, value); }
        }

        public static readonly DependencyProperty IsNewProperty =
            DependencyProperty.Register("IsNew", typeof(bool), typeof(RecommendButton), new UIPropertyMetadata(false));

        public bool IsNew
        {
            get { return (bool)GetValue(IsNewProperty); }
            set { SetValue(IsNewProperty, value); }
        }
        public static readonly DependencyProperty IsHotProperty =
            DependencyProperty.Register("IsHot", typeof(bool), typeof(RecommendButton), new UIPropertyMetadata(false));

        public bool IsHot
        {
            get { return (bool)GetValue(IsHotProperty); }
            set { SetValue(IsHotProperty, value); }
        }
        #endregion

        /// <summary>
        /// Points DefaultStyleKey at this type, so the theme style keyed by RecommendButton
        /// replaces RadioButton's style.
        /// </summary>
        static RecommendButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RecommendButton), new FrameworkPropertyMetadata(typeof(RecommendButton)));
        }

    }
}
