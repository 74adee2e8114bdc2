/*
 * Attached boolean property that gives a TextBlock ellipsis trimming and shows its full Text as a
 * tooltip only while the text does not fit. When the property turns true, the tooltip is computed
 * once and again on every SizeChanged and every change of Text. When it turns false, both
 * subscriptions are removed, but the trimming and the last tooltip stay as they were.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    /// <summary>
    /// Helper class for AutoTooltip.
    /// </summary>
    public class TextBlockTrimmedHelper
    {
        #region Register Attach Property

        public static readonly DependencyProperty AutoTooltipProperty =
            DependencyProperty.RegisterAttached("AutoTooltip", typeof(bool), typeof(TextBlockTrimmedHelper),
                                                new PropertyMetadata(false, OnAutoTooltipPropertyChanged));

        #endregion Register Attach Property

        #region Attach Property Member

        public static bool GetAutoTooltip(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoTooltipProperty);
        }

        public static void SetAutoTooltip(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoTooltipProperty, value);
        }

        private static void OnAutoTooltipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = d as TextBlock;
            if (textBlock == null)
                return;

            // NewValue is a boxed bool, so Equals(true) is true only for a real true value.
            if (e.NewValue.Equals(true))
            {
                textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                ComputeAutoTooltip(textBlock);
                textBlock.SizeChanged += TextBlock_SizeChanged;
                // The descriptor holds a reference to the TextBlock until RemoveValueChanged in
                // the false branch runs.
                DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty, typeof(TextBlock))
                    .AddValueChanged(textBlock, TextBlock_TextChanged);
            }
            else
            {
                // Removing handlers that were never added has no effect, so setting false first is
                // harmless.
                textBlock.SizeChanged -= TextBlock_SizeChanged;
                DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty, typeof(TextBlock))
                    .RemoveValueChanged(textBlock, TextBlock_TextChanged);
            }
        }

        protected static Delegate TextBlockTextChange;

        private static void TextBlock_TextChanged(object sender, EventArgs e)
        {
            var textBlock = sender as TextBlock;
            ComputeAutoTooltip(textBlock);
        }

        private static void TextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var textBlock = sender as TextBlock;
            ComputeAutoTooltip(textBlock);
        }

        /// <summary>
        /// Measuring with unlimited space gives DesiredSize the size the text needs without any
        /// trimming, which is then compared with the size the TextBlock really got.
        /// </summary>
        private static void ComputeAutoTooltip(TextBlock textBlock)
        {
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            if (textBlock.TextWrapping == TextWrapping.NoWrap)
            {
                // Example: the text needs 180 px but ActualWidth is 120, so 120 < 180 and the
                // tooltip is set to Text; when the block grows to 200 px, the tooltip is cleared.
                WidthCompare(textBlock, textBlock.DesiredSize.Width);
            }
            else
            {
                HeightCompare(textBlock, textBlock.DesiredSize.Height);
            }
        }

        /// <summary>
        /// ActualWidth is 0 before the first layout, so the first call can set a tooltip that the
        /// first SizeChanged then corrects.
        /// </summary>
        private static void WidthCompare(TextBlock textBlock, double width)
        {
            if (textBlock.ActualWidth < width)
            {
                // The tooltip holds a copy of the Text string, which stays current because a
                // change of Text runs this calculation again.
                ToolTipService.SetToolTip(textBlock, textBlock.Text);
            }
            else
            {
                ToolTipService.SetToolTip(textBlock, null);
            }
        }

        private static void HeightCompare(TextBlock textBlock, double height)
        {
            if (textBlock.ActualHeight < height)
            {
                ToolTipService.SetToolTip(textBlock, textBlock.Text);
            }
            else
            {
                ToolTipService.SetToolTip(textBlock, null);
            }
        }

        #endregion Attach Property Member
    }
}
