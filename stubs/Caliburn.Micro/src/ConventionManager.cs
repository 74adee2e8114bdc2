// Stands in for Caliburn.Micro 1.x: the element conventions. A named element binds its main property to the view model's
// property of the same name ('_' in the name walks a path: CurrentInfo_SupplierName binds CurrentInfo.SupplierName), and
// gives its main value to an action parameter of the same name. Only the element kinds this code's views use.
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    static class ConventionManager
    {
        static readonly IValueConverter BooleanToVisibility = new BooleanToVisibilityConverter();

        /// <summary>
        /// Binds the element by its name to a property of the model: TextBox.Text (two-way), TextBlock.Text (one-way),
        /// ToggleButton.IsChecked, DatePicker.SelectedDate (DateTimePicker.Value), Selector/ItemsControl.ItemsSource with
        /// SelectedItem to the singular Active…/Selected…/Current… property, ContentControl to the model's view (View.Model; a text
        /// or number as Content),
        /// any other element's Visibility to a bool (or Visibility) property. A property the view already sets or binds is left alone.
        /// </summary>
        public static void BindProperty(Type modelType, FrameworkElement element)
        {
            string path;
            Type ownerType;
            var property = FindPath(modelType, element.Name, out path, out ownerType);
            if (property == null) return;

            var passwordBox = element as PasswordBox;
            if (passwordBox != null)
            {
                BindPassword(passwordBox, path);
                return;
            }
            if (element is TextBox)
            {
                var binding = NewBinding(path, property);
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                SetBinding(element, TextBox.TextProperty, binding);
                return;
            }
            if (element is TextBlock)
            {
                if (((TextBlock)element).Inlines.Count > 0) return; // a label with text of its own
                SetBinding(element, TextBlock.TextProperty, new Binding(path) { Mode = BindingMode.OneWay });
                return;
            }
            if (element is ToggleButton)
            {
                SetBinding(element, ToggleButton.IsCheckedProperty, NewBinding(path, property));
                return;
            }
            var named = NamedConvention(element.GetType());
            if (named != null && named.Item1 != null)
            {
                // Controls of the toolkits, known by name: their main property, and for lists the selection.
                if (SetBinding(element, named.Item1, NewBinding(path, property)) && named.Item2 != null)
                    BindSelection(element, named.Item2, path, ownerType);
                return;
            }
            var itemsControl = element as ItemsControl;
            if (itemsControl != null)
            {
                if (itemsControl.Items.Count > 0 && itemsControl.ItemsSource == null) return; // items of its own
                if (SetBinding(element, ItemsControl.ItemsSourceProperty, new Binding(path) { Mode = BindingMode.OneWay }) && element is Selector)
                    BindSelection(element, Selector.SelectedItemProperty, path, ownerType);
                return;
            }
            if (element is ContentControl && !(element is UserControl))
            {
                if (element is ButtonBase) return;
                var contentControl = (ContentControl)element;
                // A text or number is shown as it is; any other value through its view.
                if (contentControl.ContentTemplate != null || contentControl.ContentTemplateSelector != null
                    || property.PropertyType == typeof(string) || property.PropertyType.IsValueType)
                    SetBinding(element, ContentControl.ContentProperty, new Binding(path) { Mode = BindingMode.OneWay });
                else if (element.ReadLocalValue(ContentControl.ContentProperty) == DependencyProperty.UnsetValue
                         && BindingOperations.GetBindingBase(element, View.ModelProperty) == null)
                    BindingOperations.SetBinding(element, View.ModelProperty, new Binding(path));
                return;
            }
            // Any other element shows or hides with a bool (or Visibility) property. A Visibility written in the view is its
            // first state and gives way to the binding, as in Caliburn; a Visibility binding is kept.
            if (property.PropertyType != typeof(bool) && property.PropertyType != typeof(bool?) && property.PropertyType != typeof(Visibility)) return;
            if (BindingOperations.GetBindingBase(element, UIElement.VisibilityProperty) != null) return;
            var visibility = new Binding(path) { Mode = BindingMode.OneWay };
            if (property.PropertyType != typeof(Visibility)) visibility.Converter = BooleanToVisibility;
            BindingOperations.SetBinding(element, UIElement.VisibilityProperty, visibility);
        }

        /// <summary>The value a named element gives an action parameter of its name.</summary>
        public static object ParameterValue(FrameworkElement element)
        {
            if (element is PasswordBox) return ((PasswordBox)element).Password;
            if (element is TextBox) return ((TextBox)element).Text;
            if (element is TextBlock) return ((TextBlock)element).Text;
            if (element is ToggleButton) return ((ToggleButton)element).IsChecked;
            if (element is Selector) return ((Selector)element).SelectedItem;
            if (NamedConvention(element.GetType()) != null)
            {
                var main = new[] { "SelectedDate", "Value", "SelectedItem", "Text" }
                    .Select(name => element.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)).FirstOrDefault(p => p != null);
                if (main != null) return main.GetValue(element, null);
            }
            return element.DataContext;
        }

        /// <summary>
        /// The model's property for an element name: the whole name first, else the name split at '_' as a path
        /// (each part looked up without regard to case, as Caliburn does).
        /// </summary>
        static PropertyInfo FindPath(Type modelType, string name, out string path, out Type ownerType)
        {
            path = null;
            ownerType = modelType;
            var cleanName = name.Trim('_');
            var property = FindProperty(modelType, cleanName);
            if (property != null)
            {
                path = property.Name;
                return property;
            }
            var parts = cleanName.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2) return null;
            var names = new string[parts.Length];
            var type = modelType;
            for (var i = 0; i < parts.Length; i++)
            {
                ownerType = type;
                property = FindProperty(type, parts[i]);
                if (property == null) return null;
                names[i] = property.Name;
                type = property.PropertyType;
            }
            path = string.Join(".", names);
            return property;
        }

        /// <summary>The public instance property of the name (the most derived one where a class hides another), else one differing only in case.</summary>
        public static PropertyInfo FindProperty(Type type, string name)
        {
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0)
                .OrderByDescending(p => Depth(p.DeclaringType)).ToList();
            return properties.FirstOrDefault(p => p.Name == name)
                ?? properties.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        static int Depth(Type type)
        {
            var depth = 0;
            for (; type != null; type = type.BaseType) depth++;
            return depth;
        }

        /// <summary>Two-way when the property has a public setter, else one-way.</summary>
        static Binding NewBinding(string path, PropertyInfo property)
        {
            var setter = property.GetSetMethod();
            return new Binding(path) { Mode = setter != null ? BindingMode.TwoWay : BindingMode.OneWay };
        }

        /// <summary>Sets the binding unless the view already gives the property a value or a binding.</summary>
        static bool SetBinding(FrameworkElement element, DependencyProperty property, BindingBase binding)
        {
            if (element.ReadLocalValue(property) != DependencyProperty.UnsetValue) return false;
            BindingOperations.SetBinding(element, property, binding);
            return true;
        }

        /// <summary>The selection of a list bound to Xs binds (two-way) to the first of ActiveX, SelectedX, CurrentX the model has.</summary>
        static void BindSelection(FrameworkElement element, DependencyProperty selectedItem, string path, Type ownerType)
        {
            if (element.ReadLocalValue(selectedItem) != DependencyProperty.UnsetValue) return;
            if (element is Selector && (element.ReadLocalValue(Selector.SelectedValueProperty) != DependencyProperty.UnsetValue
                                        || element.ReadLocalValue(Selector.SelectedIndexProperty) != DependencyProperty.UnsetValue)) return;
            var index = path.LastIndexOf('.') + 1;
            var baseName = path.Substring(index);
            var singular = baseName.EndsWith("ies") ? baseName.Substring(0, baseName.Length - 3) + "y" : baseName.TrimEnd('s');
            foreach (var prefix in new[] { "Active", "Selected", "Current" })
            {
                var selection = FindProperty(ownerType, prefix + singular);
                if (selection == null) continue;
                BindingOperations.SetBinding(element, selectedItem, new Binding(path.Substring(0, index) + selection.Name) { Mode = BindingMode.TwoWay });
                return;
            }
        }

        /// <summary>
        /// PasswordBox.Password is no bindable property (Caliburn binds none): the box shows the model's value when it
        /// gets its data context and writes each change back to the model.
        /// </summary>
        static void BindPassword(PasswordBox box, string path)
        {
            if (box.Password.Length > 0) return;
            var writing = false;
            box.DataContextChanged += (s, e) =>
            {
                PropertyInfo property;
                var owner = Resolve(box.DataContext, path, out property);
                if (owner == null || property.PropertyType != typeof(string) || property.GetGetMethod() == null) return;
                writing = true;
                box.Password = (string)property.GetValue(owner, null) ?? "";
                writing = false;
            };
            box.PasswordChanged += (s, e) =>
            {
                if (writing) return;
                PropertyInfo property;
                var owner = Resolve(box.DataContext, path, out property);
                if (owner != null && property.PropertyType == typeof(string) && property.GetSetMethod() != null)
                    property.SetValue(owner, box.Password, null);
            };
        }

        /// <summary>The object holding the last property of the path, from the model, and that property.</summary>
        static object Resolve(object model, string path, out PropertyInfo property)
        {
            property = null;
            var parts = path.Split('.');
            for (var i = 0; model != null; i++)
            {
                property = FindProperty(model.GetType(), parts[i]);
                if (property == null) return null;
                if (i == parts.Length - 1) return model;
                model = property.GetValue(model, null);
            }
            return null;
        }

        /// <summary>Toolkit controls known by type name: their main property and, for lists, their selection.</summary>
        static Tuple<DependencyProperty, DependencyProperty> NamedConvention(Type type)
        {
            for (var current = type; current != null && current != typeof(FrameworkElement); current = current.BaseType)
            {
                switch (current.Name)
                {
                    case "DatePicker": return Tuple.Create(Field(current, "SelectedDateProperty"), (DependencyProperty)null);
                    case "DateTimePicker": return Tuple.Create(Field(current, "ValueProperty"), (DependencyProperty)null);
                    case "AutoCompleteBox": return Tuple.Create(Field(current, "ItemsSourceProperty"), Field(current, "SelectedItemProperty"));
                }
            }
            return null;
        }

        static DependencyProperty Field(Type type, string name)
        {
            var field = type.GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            return field == null ? null : field.GetValue(null) as DependencyProperty;
        }
    }
}
