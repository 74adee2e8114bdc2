/*
 * A control with no members of its own; its whole look comes from the style it is given, such as
 * the one ReminderBubbleAdorner assigns.
 */
using System.Windows.Controls;
using System.Windows;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public class ReminderBubble : Control
    {
        static ReminderBubble()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ReminderBubble),
               new FrameworkPropertyMetadata(typeof(ReminderBubble)));
        }
    }
}
