/*
 * A button that carries a note's added and updated times, its edit and delete flags, and two
 * message strings for its template to show. Beyond these dependency properties and its default
 * style key, it adds no behaviour to Button.
 */
namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class DateTimeNoteItem : Button
    {
        /// <summary>
        /// DateTime.Now is read once, when the type registers the property, so every item without
        /// its own AddedTime shares that one moment instead of its own creation time.
        /// </summary>
        public static readonly DependencyProperty AddedTimeProperty = DependencyProperty.Register("AddedTime", typeof(DateTime), typeof(DateTimeNoteItem), new UIPropertyMetadata(DateTime.Now));

        /// <summary>
        /// DateTime.MinValue is the default, so an item whose UpdatedTime was never set can be
        /// recognised by that value.
        /// </summary>
        public static readonly DependencyProperty UpdatedTimeProperty = DependencyProperty.Register("UpdatedTime", typeof(DateTime), typeof(DateTimeNoteItem), new UIPropertyMetadata(DateTime.MinValue));

        /// <summary>
        /// Both permission flags default to false.
        /// </summary>
        public static readonly DependencyProperty CanEditProperty = DependencyProperty.Register("CanEdit", typeof(bool), typeof(DateTimeNoteItem), new UIPropertyMetadata(false));
        public static readonly DependencyProperty CanDeleteProperty = DependencyProperty.Register("CanDelete", typeof(bool), typeof(DateTimeNoteItem), new UIPropertyMetadata(false));
        /// <summary>
        /// Both message properties bind two-way by default, so a binding can write changes back to
        /// its source without setting Mode.
        /// </summary>
        public static readonly DependencyProperty DeleteAttachedMessageProperty = DependencyProperty.Register("DeleteAttachedMessage", typeof(string), typeof(DateTimeNoteItem), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty EditAttachedMessageProperty = DependencyProperty.Register("EditAttachedMessage", typeof(string), typeof(DateTimeNoteItem), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static DateTimeNoteItem()
        {
            // Points the default style lookup at this type, so the theme style keyed by
            // DateTimeNoteItem applies instead of the Button style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DateTimeNoteItem), new FrameworkPropertyMetadata(typeof(DateTimeNoteItem)));
        }

        public DateTime AddedTime
        {
            get
            {
                return (DateTime)this.GetValue(AddedTimeProperty);
            }
            set
            {
                this.SetValue(AddedTimeProperty, value);
            }
        }

        public DateTime UpdatedTime
        {
            get
            {
                return (DateTime)this.GetValue(UpdatedTimeProperty);
            }
            set
            {
                this.SetValue(UpdatedTimeProperty, value);
            }
        }

        public bool CanEdit
        {
            get
            {
                return (bool)this.GetValue(CanEditProperty);
            }
            set
            {
                this.SetValue(CanEditProperty, value);
            }
        }

        public bool CanDelete
        {
            get
            {
                return (bool)this.GetValue(CanDeleteProperty);
            }
            set
            {
                this.SetValue(CanDeleteProperty, value);
            }
        }

        public string DeleteAttachedMessage
        {
            get
            {
                return (string)this.GetValue(DeleteAttachedMessageProperty);
            }
            set
            {
                this.SetValue(DeleteAttachedMessageProperty, value);
            }
        }

        public string EditAttachedMessage
        {
            get
            {
                return (string)this.GetValue(EditAttachedMessageProperty);
            }
            set
            {
                this.SetValue(EditAttachedMessageProperty, value);
            }
        }
    }
}
