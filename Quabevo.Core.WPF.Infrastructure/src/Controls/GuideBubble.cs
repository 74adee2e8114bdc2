/*
 * Provides a content control that carries drawing settings for a bubble outline (fill, stroke
 * brush and pen details, stretch and path geometry) plus an icon path, two margins and show and
 * shadow flags. All are dependency properties for styles and templates to bind to; no code in the
 * class reads them. The static constructor points the default style key at this type. Each time a
 * template is applied its PART_TapButton is looked up, and a click on it is raised again as this
 * control's bubbling ClickButton event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Resources;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    // Content control derived for adding stroke, thickness
    public class GuideBubble : ContentControl
    {
        /// <summary>
        /// Button from the current template, kept so its Click handler can be removed when another
        /// template is applied.
        /// </summary>
        private Button _tapButton;

        /// <summary>
        /// No default is given, so Fill and Stroke start as null brushes until set.
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            "Fill",
            typeof(Brush),
            typeof(GuideBubble));

        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
          "Stroke",
          typeof(Brush),
          typeof(GuideBubble));


        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
           "StrokeThickness",
           typeof(double),
           typeof(GuideBubble),
           new PropertyMetadata(1.0));


        /// <summary>
        /// Defaults to Stretch.Fill, which in WPF scales content to the available size without
        /// keeping its aspect ratio.
        /// </summary>
        public static readonly DependencyProperty StretchProperty = DependencyProperty.Register(
            "Stretch",
            typeof(Stretch),
            typeof(GuideBubble),
            new PropertyMetadata(Stretch.Fill));

        /// <summary>
        /// Both line caps and the dash cap default to Flat, and the join defaults to Miter.
        /// </summary>
        public static readonly DependencyProperty StrokeStartLineCapProperty = DependencyProperty.Register(
            "StrokeStartLineCap",
            typeof(PenLineCap),
            typeof(GuideBubble),
            new PropertyMetadata(PenLineCap.Flat));


        public static readonly DependencyProperty StrokeEndLineCapProperty = DependencyProperty.Register(
            "StrokeEndLineCap",
            typeof(PenLineCap),
            typeof(GuideBubble),
            new PropertyMetadata(PenLineCap.Flat));


        public static readonly DependencyProperty StrokeLineJoinProperty = DependencyProperty.Register(
            "StrokeLineJoin",
            typeof(PenLineJoin),
            typeof(GuideBubble),
            new PropertyMetadata(PenLineJoin.Miter));


        /// <summary>
        /// A limit of 10 caps how far a Miter join may reach, as a ratio of the miter length to
        /// half the stroke thickness.
        /// </summary>
        public static readonly DependencyProperty StrokeMiterLimitProperty = DependencyProperty.Register(
            "StrokeMiterLimit",
            typeof(double),
            typeof(GuideBubble),
            new PropertyMetadata(10.0));


        /// <summary>
        /// Has no default, so there is no dash pattern until a collection is set.
        /// </summary>
        public static readonly DependencyProperty StrokeDashArrayProperty = DependencyProperty.Register(
            "StrokeDashArray",
            typeof(DoubleCollection),
            typeof(GuideBubble));


        public static readonly DependencyProperty StrokeDashCapProperty = DependencyProperty.Register(
            "StrokeDashCap",
            typeof(PenLineCap),
            typeof(GuideBubble),
            new PropertyMetadata(PenLineCap.Flat));


        /// <summary>
        /// An offset of 0 starts the dash pattern at the very beginning of the line.
        /// </summary>
        public static readonly DependencyProperty StrokeDashOffsetProperty = DependencyProperty.Register(
            "StrokeDashOffset",
            typeof(double),
            typeof(GuideBubble),
            new PropertyMetadata(0.0));


        /// <summary>
        /// A new geometry invalidates measure as well as render, so layout is recomputed and not
        /// only redrawn; the final null means no validation callback.
        /// </summary>
        public static readonly DependencyProperty PathDataProperty = DependencyProperty.Register(
            "PathData",
            typeof(Geometry),
            typeof(GuideBubble),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.AffectsMeasure |
                FrameworkPropertyMetadataOptions.AffectsRender),
            null);

        /// <summary>
        /// Defaults to an empty path; every change goes through ImageSourceChanged.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(string), typeof(GuideBubble),
                                                                 new FrameworkPropertyMetadata(@"",
                                                                                               FrameworkPropertyMetadataOptions
                                                                                                   .AffectsRender,
                                                                                               new
                                                                                                   PropertyChangedCallback(
                                                                                                       ImageSourceChanged)));

        /// <summary>
        /// Both margins default to zero on every side.
        /// </summary>
        public static readonly DependencyProperty ContentMarginProperty =
          DependencyProperty.Register("ContentMargin", typeof(Thickness), typeof(GuideBubble),
         new UIPropertyMetadata(new Thickness(0)));

        public static readonly DependencyProperty ButtonMarginProperty =
            DependencyProperty.Register("ButtonMargin", typeof(Thickness), typeof(GuideBubble),
           new UIPropertyMetadata(new Thickness(0)));

        /// <summary>
        /// IsShowBubble starts true and HasShadow starts false.
        /// </summary>
        public static readonly DependencyProperty IsShowBubbleProperty =
             DependencyProperty.Register("IsShowBubble", typeof(bool), typeof(GuideBubble),
            new UIPropertyMetadata(true));

        public static readonly DependencyProperty HasShadowProperty =
            DependencyProperty.Register("HasShadow", typeof(bool), typeof(GuideBubble),
           new UIPropertyMetadata(false));



        public bool HasShadow
        {
            get { return (bool)GetValue(HasShadowProperty); }
            set { SetValue(HasShadowProperty, value); }
        }

        public bool IsShowBubble
        {
            get { return (bool)GetValue(IsShowBubbleProperty); }
            set { SetValue(IsShowBubbleProperty, value); }
        }

        public Geometry PathData
        {
            get { return (Geometry)GetValue(PathDataProperty); }
            set { SetValue(PathDataProperty, value); }
        }

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public Thickness ContentMargin
        {
            get { return (Thickness)GetValue(ContentMarginProperty); }
            set { SetValue(ContentMarginProperty, value); }
        }

        public Thickness ButtonMargin
        {
            get { return (Thickness)GetValue(ButtonMarginProperty); }
            set { SetValue(ButtonMarginProperty, value); }
        }


        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }



        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }


        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }


        public Stretch Stretch
        {
            get { return (Stretch)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }


        public PenLineCap StrokeStartLineCap
        {
            get { return (PenLineCap)GetValue(StrokeStartLineCapProperty); }
            set { SetValue(StrokeStartLineCapProperty, value); }
        }


        public PenLineCap StrokeEndLineCap
        {
            get { return (PenLineCap)GetValue(StrokeEndLineCapProperty); }
            set { SetValue(StrokeEndLineCapProperty, value); }
        }


        public PenLineJoin StrokeLineJoin
        {
            get { return (PenLineJoin)GetValue(StrokeLineJoinProperty); }
            set { SetValue(StrokeLineJoinProperty, value); }
        }


        public double StrokeMiterLimit
        {
            get { return (double)GetValue(StrokeMiterLimitProperty); }
            set { SetValue(StrokeMiterLimitProperty, value); }
        }


        public DoubleCollection StrokeDashArray
        {
            get { return (DoubleCollection)GetValue(StrokeDashArrayProperty); }
            set { SetValue(StrokeDashArrayProperty, value); }
        }


        public PenLineCap StrokeDashCap
        {
            get { return (PenLineCap)GetValue(StrokeDashCapProperty); }
            set { SetValue(StrokeDashCapProperty, value); }
        }


        public double StrokeDashOffset
        {
            get { return (double)GetValue(StrokeDashOffsetProperty); }
            set { SetValue(StrokeDashOffsetProperty, value); }
        }


        /// <summary>
        /// Without this override the control would keep the style key inherited from ContentControl
        /// rather than one keyed to GuideBubble.
        /// </summary>
        static GuideBubble()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GuideBubble), new FrameworkPropertyMetadata(typeof(GuideBubble)));
        }

        /// <summary>
        /// Detaches from the previous button first so a replaced template leaves no handler behind
        /// and a reapplied one does not subscribe twice. The base class then applies the template
        /// before PART_TapButton is looked up in it.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (_tapButton != null)
            {
                _tapButton.Click -= _tapButton_Click;
            }
            base.OnApplyTemplate();
            // When the template has no Button with that name, _tapButton becomes null and no click
            // is forwarded.
            _tapButton = GetTemplateChild("PART_TapButton") as Button;
            if (_tapButton != null)
            {
                _tapButton.Click += _tapButton_Click;
            }
        }

        #region Invoke Guide Tip Bubble Layout
        /// <summary>
        /// Displays a tip for UI element. e.g., a tip for a button
        /// Example:
        /// <custom:GuideBubble Icon="{Binding Source={StaticResource DataImage}, Path=ConfigButton}"
        ///                     Grid.Column="1" Grid.ColumnSpan="2" Grid.Row="4"
        ///                     Width="200" Height="122"
        ///                     Stretch="Uniform" StrokeThickness="0.5" Stroke="Gray" 
        ///                     Fill="LightGray"
        ///                     HasShadow="True"
        ///                     Style="{StaticResource TitledGuideOverCalendarBubble}"
        ///                     HorizontalAlignment="Right">
        ///      <custom:GuideBubble.Content>
        ///         <TextBlock Foreground="#8E8B67">
        ///            First column and second column will be use<LineBreak/>
        ///            to declare the location date of the weekly day<LineBreak/>
        ///            Third column shows the condition of last week day of the calendar<LineBreak/>
        ///            Forth to sixth column is further collection<LineBreak/>
        ///            Last column, basic condition setup for the date to be notified as "IN USED"
        ///         </TextBlock>
        ///      </custom:GuideBubble.Content>
        /// </custom:GuideBubble>
        /// </summary>

        public event RoutedEventHandler ClickButton
        {
            // Handlers go into the element's routed event store, so they also receive ClickButton
            // raised by a nested GuideBubble as it bubbles up.
            add
            {
                AddHandler(GuideBubble.ClickButtonEvent, value);
            }
            remove
            {
                RemoveHandler(GuideBubble.ClickButtonEvent, value);

            }
        }

        // Using a RoutedEvent
        public static readonly RoutedEvent ClickButtonEvent = EventManager.RegisterRoutedEvent(
            "ClickButton", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(GuideBubble));

        /// <summary>
        /// Raises ClickButton with this control as source; the button's own Click is not marked
        /// handled, so it keeps bubbling on its own route as well.
        /// </summary>
        void _tapButton_Click(object sender, RoutedEventArgs e)
        {
            var args = new ClickButtonEventArgs(GuideBubble.ClickButtonEvent, this);
            this.RaiseEvent(args);
        }
        #endregion


        #region Old property
        /// <summary>
        /// Change callback for Icon: null or empty values stop here, anything else is resolved as
        /// an application resource stream.
        /// </summary>
        private static void ImageSourceChanged(
                                            DependencyObject sender,
                                            DependencyPropertyChangedEventArgs e)
        {
            // A null or empty value has no resource to open.
            string path = e.NewValue as string;
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // The Uri constructor throws UriFormatException for text it cannot parse, unlike the
            // TryCreate check in GroupBoxEx.
            Uri tempUri = new Uri(path, UriKind.RelativeOrAbsolute);
            StreamResourceInfo ssi = Application.GetResourceStream(tempUri);
        }
        #endregion
    }

    /// <summary>
    /// Routed event arguments with no extra data; in this class they are only built for
    /// ClickButton.
    /// </summary>
    class ClickButtonEventArgs : RoutedEventArgs
    {
        public ClickButtonEventArgs(RoutedEvent rounEvent, object source)
            : base(rounEvent, source)
        {
        }

    }

}
