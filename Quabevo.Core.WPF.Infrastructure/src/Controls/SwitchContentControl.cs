/*
 * A ContentControl that carries a switch flag, two extra content slots and templates for the
 * second content, and leaves the choice of what to display to its style or template. The class
 * itself adds no logic: IsSwitchContent has no change callback, and nothing in this class swaps
 * Content for SecondContent or ThirdContent. The extra contents are typed as DependencyObject, so
 * unlike Content they cannot hold plain data objects. The static constructor ties the control to a
 * default style keyed by its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public class SwitchContentControl : ContentControl
    {
        #region Dependency Properties

        /// <summary>
        /// Defaults to false; only bindings or triggers that read it react to a change.
        /// </summary>
        public static readonly DependencyProperty IsSwitchContentProperty =
            DependencyProperty.Register("IsSwitchContent", typeof(bool), typeof(SwitchContentControl), new UIPropertyMetadata(false));

        public bool IsSwitchContent
        {
            get { return (bool)GetValue(IsSwitchContentProperty); }
            set { SetValue(IsSwitchContentProperty, value); }
        }

        /// <summary>
        /// The DependencyObject type check rejects values that are not DependencyObjects, such as
        /// strings or plain view models. Defaults to null.
        /// </summary>
        public static readonly DependencyProperty SecondContentProperty =
            DependencyProperty.Register("SecondContent", typeof(DependencyObject), typeof(SwitchContentControl), new UIPropertyMetadata(null));

        public DependencyObject SecondContent
        {
            get { return (DependencyObject)GetValue(SecondContentProperty); }
            set { SetValue(SecondContentProperty, value); }
        }

        /// <summary>
        /// Has no matching template property, unlike SecondContent.
        /// </summary>
        public static readonly DependencyProperty ThirdContentProperty =
            DependencyProperty.Register("ThirdContent", typeof(DependencyObject), typeof(SwitchContentControl), new UIPropertyMetadata(null));

        public DependencyObject ThirdContent
        {
            get { return (DependencyObject)GetValue(ThirdContentProperty); }
            set { SetValue(ThirdContentProperty, value); }
        }

        /// <summary>
        /// A DataTemplate for presenting SecondContent, paired with it in the way ContentTemplate
        /// is paired with Content.
        /// </summary>
        public static readonly DependencyProperty SecondContentTemplateProperty =
           DependencyProperty.Register("SecondContentTemplate", typeof(DataTemplate), typeof(SwitchContentControl), new UIPropertyMetadata(null));

        public DataTemplate SecondContentTemplate
        {
            get { return (DataTemplate)GetValue(SecondContentTemplateProperty); }
            set { SetValue(SecondContentTemplateProperty, value); }
        }

        /// <summary>
        /// A whole ControlTemplate, separate from the DataTemplate above; either one can be used by
        /// the style.
        /// </summary>
        public static readonly DependencyProperty SecondContentControlTemplateProperty =
           DependencyProperty.Register("SecondContentControlTemplate", typeof(ControlTemplate), typeof(SwitchContentControl), new UIPropertyMetadata(null));
        public ControlTemplate SecondContentControlTemplate
        {
            get { return (ControlTemplate)GetValue(SecondContentControlTemplateProperty); }
            set { SetValue(SecondContentControlTemplateProperty, value); }
        }

        #endregion

        /// <summary>
        /// Points DefaultStyleKey at this type, so its own theme style replaces ContentControl's
        /// style.
        /// </summary>
        static SwitchContentControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SwitchContentControl), new FrameworkPropertyMetadata(typeof(SwitchContentControl)));
        }
    }
}
