/*
 * Attached property that, when set on a TextBox, adds a handler to its Loaded event which chooses
 * where keyboard focus lands. When the box loads empty it takes focus itself; otherwise focus
 * moves to the element given as the property value. The Get/Set pair lets XAML attach the
 * property.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Module.Home.Specific
{
    public class FocusHelper
    {
      public static readonly DependencyProperty NextFocusElementProperty =
            DependencyProperty.RegisterAttached("NextFocusElement",
                                                typeof(FrameworkElement),
                                                typeof(FocusHelper),
                                                new UIPropertyMetadata(null, OnNextFocusElemtntChanged));
        public static FrameworkElement GetNextFocusElement(DependencyObject obj)
        {
            return (FrameworkElement)obj.GetValue(NextFocusElementProperty);
        }

        public static void SetNextFocusElement(DependencyObject obj, FrameworkElement value)
        {
            obj.SetValue(NextFocusElementProperty, value);
        }
        private static void OnNextFocusElemtntChanged(DependencyObject d,
                DependencyPropertyChangedEventArgs e)
        {
            var textBox = d as TextBox;
            // The handler captures e.NewValue, so it focuses the element that was assigned in the
            // change that added this handler.
            textBox.Loaded += (s, ee) =>
            {
                // Whitespace counts as text here, so a box holding only spaces passes focus on to
                // the target.
                if (string.IsNullOrEmpty(textBox.Text) )
                {
                    textBox.Focus();
                }
                else
                {
                    
                    (e.NewValue as FrameworkElement).Focus();
                }  
            };
        }

        
    }
}
