// Stands in for Caliburn.Micro 1.x: actions (an element's event calls a view model method), their pre-processors, and the attached properties the views set.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Caliburn.Micro
{
    /// <summary>Put on an action method: the action runs only when Execute returns true.</summary>
    public interface IPreProcessor
    {
        bool Execute();
    }

    /// <summary>Put on an action method: gets the action's target (the view model) and returns whether the action runs.</summary>
    public interface IPreProcessorWithScreen
    {
        bool Execute(object dataContext);
    }

    /// <summary>An action method that failed: the target, the arguments and the method name, with the failure as InnerException.</summary>
    public class CaliburnException : Exception
    {
        public readonly object obj;
        public readonly object parameters;
        public readonly string Method;

        public CaliburnException(Exception innerException, object target, object[] arguments, string method)
            : base("The action " + method + " failed: " + innerException.Message, innerException)
        {
            obj = target;
            parameters = arguments;
            Method = method;
        }
    }

    /// <summary>What an action runs with.</summary>
    public class ActionExecutionContext
    {
        public FrameworkElement Source { get; set; }
        public object EventArgs { get; set; }
        public object Target { get; set; }
        public MethodInfo Method { get; set; }
    }

    /// <summary>One parsed action: a method name and its argument texts, run when an event fires.</summary>
    public class ActionMessage
    {
        /// <summary>The target of the action run last (the view model whose method ran).</summary>
        public static object TargetModel { get; private set; }

        public ActionMessage(string methodName, IList<string> parameters)
        {
            MethodName = methodName;
            Parameters = parameters;
        }

        public string MethodName { get; private set; }

        public IList<string> Parameters { get; private set; }

        /// <summary>Parses "Name", "Name(arg, 'text', $source)".</summary>
        public static ActionMessage Parse(string text)
        {
            text = text.Trim();
            var open = text.IndexOf('(');
            if (open < 0) return new ActionMessage(text, new string[0]);
            var inner = text.Substring(open + 1, text.LastIndexOf(')') - open - 1);
            var parameters = Regex.Matches(inner, @"\s*('[^']*'|""[^""]*""|[^,]+)\s*(,|$)")
                .Cast<Match>().Select(m => m.Groups[1].Value.Trim()).Where(x => x.Length > 0).ToList();
            return new ActionMessage(text.Substring(0, open).Trim(), parameters);
        }

        static readonly string[] SpecialValues = { "$source", "$eventargs", "$datacontext", "$executioncontext" };

        public static bool IsSpecialValue(string text)
        {
            return SpecialValues.Contains(text.ToLowerInvariant());
        }

        /// <summary>
        /// Finds the first target up the tree (the element's action target, then the data contexts) with a public
        /// method of this name that takes the given arguments (the most derived class first; parameters with a default
        /// value may be left out), runs the method's pre-processors and then the method.
        /// </summary>
        public void Invoke(FrameworkElement source, object eventArgs)
        {
            object target;
            var method = FindMethod(source, out target);
            if (method == null) throw new InvalidOperationException("No target found for method " + MethodName + ".");

            TargetModel = target;
            var context = new ActionExecutionContext { Source = source, EventArgs = eventArgs, Target = target, Method = method };
            foreach (var attribute in method.GetCustomAttributes(true))
            {
                if (attribute is IPreProcessor && !((IPreProcessor)attribute).Execute()) return;
                if (attribute is IPreProcessorWithScreen && !((IPreProcessorWithScreen)attribute).Execute(target)) return;
            }
            var arguments = Arguments(method, context);
            try
            {
                method.Invoke(target, arguments);
            }
            catch (TargetInvocationException ex)
            {
                throw new CaliburnException(ex.InnerException, target, arguments, method.Name);
            }
        }

        /// <summary>
        /// The method this message runs and its target, or null while no target has it: of the methods of the name that
        /// take the arguments, the one of the most derived class (of those, one taking exactly the arguments first).
        /// </summary>
        public MethodInfo FindMethod(FrameworkElement source, out object target)
        {
            foreach (var candidate in Targets(source))
            {
                var method = MostDerivedFirst(candidate.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == MethodName))
                    .ThenBy(m => m.GetParameters().Length == Parameters.Count ? 0 : 1)
                    .FirstOrDefault(m => m.GetParameters().Length >= Parameters.Count
                                         && m.GetParameters().Skip(Parameters.Count).All(p => p.IsOptional));
                if (method == null) continue;
                target = candidate;
                return method;
            }
            target = null;
            return null;
        }

        /// <summary>The methods, those declared by the most derived class first (in their order otherwise).</summary>
        public static IOrderedEnumerable<MethodInfo> MostDerivedFirst(IEnumerable<MethodInfo> methods)
        {
            return methods.OrderByDescending(m =>
            {
                var depth = 0;
                for (var type = m.DeclaringType; type != null; type = type.BaseType) depth++;
                return depth;
            });
        }

        /// <summary>The arguments of the method: one per parameter text, then the default values of the parameters left out.</summary>
        public object[] Arguments(MethodInfo method, ActionExecutionContext context)
        {
            return method.GetParameters().Select((p, i) => i < Parameters.Count
                ? Argument(Parameters[i], p, context)
                : p.IsOptional ? p.DefaultValue : Coerce(null, p.ParameterType)).ToArray();
        }

        static IEnumerable<object> Targets(FrameworkElement source)
        {
            var seen = new HashSet<object>();
            for (DependencyObject current = source; current != null;
                 current = LogicalTreeHelper.GetParent(current) ?? (current is Visual ? VisualTreeHelper.GetParent(current) : null))
            {
                var element = current as FrameworkElement;
                if (element == null) continue;
                foreach (var candidate in new[] { Xaml.Action.GetTargetWithoutContext(element), element.DataContext })
                    if (candidate != null && seen.Add(candidate)) yield return candidate;
            }
        }

        /// <summary>
        /// A parameter text: a special value ($source, $eventArgs, $dataContext, $executionContext), a quoted or numeric
        /// literal, or the name of an element ("name" or "name.Path"), which gives its main value (Text, SelectedItem,
        /// IsChecked, SelectedDate ...). A name no element has: the event's arguments for an EventArgs parameter, the
        /// source for "sender", else the parameter's default value, else the text read as a literal.
        /// </summary>
        static object Argument(string text, ParameterInfo parameter, ActionExecutionContext context)
        {
            var type = parameter.ParameterType;
            switch (text.ToLowerInvariant())
            {
                case "$source": return context.Source;
                case "$eventargs": return context.EventArgs;
                case "$datacontext": return context.Source.DataContext;
                case "$executioncontext": return context;
            }
            if (text.Length >= 2 && (text[0] == '\'' || text[0] == '"')) return Coerce(text.Substring(1, text.Length - 2), type);
            if (char.IsDigit(text[0]) || (text[0] == '-' && text.Length > 1)) return Coerce(text, type);

            var dot = text.IndexOf('.');
            var element = FindElement(context.Source, dot < 0 ? text : text.Substring(0, dot));
            if (element != null)
            {
                object value = element;
                if (dot < 0) value = ConventionManager.ParameterValue(element);
                else
                    foreach (var name in text.Substring(dot + 1).Split('.'))
                    {
                        var property = value == null ? null : ConventionManager.FindProperty(value.GetType(), name);
                        value = property == null ? null : property.GetValue(value, null);
                    }
                return Coerce(value, type);
            }
            if (context.EventArgs != null && typeof(EventArgs).IsAssignableFrom(type) && type.IsInstanceOfType(context.EventArgs)) return context.EventArgs;
            if (text == "sender" && type.IsInstanceOfType(context.Source)) return context.Source;
            if (parameter.IsOptional) return parameter.DefaultValue;
            return Coerce(text, type);
        }

        /// <summary>The element of the name in the name scopes from the source up.</summary>
        static FrameworkElement FindElement(FrameworkElement source, string name)
        {
            for (DependencyObject current = source; current != null;
                 current = LogicalTreeHelper.GetParent(current) ?? (current is Visual ? VisualTreeHelper.GetParent(current) : null))
            {
                var element = current as FrameworkElement;
                var found = element == null ? null : element.FindName(name) as FrameworkElement;
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>The value as the parameter type: itself, converted, or the type's default when it can't be.</summary>
        static object Coerce(object value, Type type)
        {
            if (value != null && type.IsInstanceOfType(value)) return value;
            var fallback = type.IsValueType ? Activator.CreateInstance(type) : null;
            if (value == null) return fallback;
            try
            {
                var converter = TypeDescriptor.GetConverter(type);
                if (value is string && converter.CanConvertFrom(typeof(string))) return converter.ConvertFromInvariantString((string)value);
                if (converter.CanConvertFrom(value.GetType())) return converter.ConvertFrom(value);
                return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type);
            }
            catch (Exception)
            {
                return fallback;
            }
        }
    }

    /// <summary>View.Model: shows the view of the given view model as the content of the element.</summary>
    public static class View
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached(
            "Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

        public static object GetModel(DependencyObject d)
        {
            return d.GetValue(ModelProperty);
        }

        public static void SetModel(DependencyObject d, object value)
        {
            d.SetValue(ModelProperty, value);
        }

        static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(d)) return;
            UIElement view = null;
            if (e.NewValue != null) view = ViewLocator.LocateForModel(e.NewValue);
            if (d is ContentControl) ((ContentControl)d).Content = view;
            else if (d is ContentPresenter) ((ContentPresenter)d).Content = view;
            if (view != null) ViewModelBinder.Bind(e.NewValue, view, null);
        }
    }

    /// <summary>Bind.ModelWithoutContext: makes the model the target of the element's actions and conventions, leaving its DataContext alone.</summary>
    public static class Bind
    {
        public static readonly DependencyProperty ModelWithoutContextProperty = DependencyProperty.RegisterAttached(
            "ModelWithoutContext", typeof(object), typeof(Bind), new PropertyMetadata(null, OnModelWithoutContextChanged));

        public static object GetModelWithoutContext(DependencyObject d)
        {
            return d.GetValue(ModelWithoutContextProperty);
        }

        public static void SetModelWithoutContext(DependencyObject d, object value)
        {
            d.SetValue(ModelWithoutContextProperty, value);
        }

        static void OnModelWithoutContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null) return;
            Xaml.Action.SetTargetWithoutContext(d, e.NewValue);
            var element = d as FrameworkElement;
            if (element != null) ViewModelBinder.ApplyConventions(e.NewValue, element);
            var viewAware = e.NewValue as IViewAware;
            if (viewAware != null && viewAware != d) viewAware.AttachView(d);
        }
    }
}

// Kept out of the Caliburn.Micro namespace so that "Action" does not clash with System.Action in
// code that imports both; XAML reaches these through the same xmlns.
namespace Caliburn.Micro.Xaml
{
    /// <summary>Message.Attach: "[Event E] = [Action M(args)]" (several joined by ';') or "M(args)" on the element's Click (else Loaded).</summary>
    public static class Message
    {
        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached(
            "Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttachChanged));

        public static string GetAttach(DependencyObject d)
        {
            return (string)d.GetValue(AttachProperty);
        }

        public static void SetAttach(DependencyObject d, string value)
        {
            d.SetValue(AttachProperty, value);
        }

        static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            var text = e.NewValue as string;
            if (element == null || string.IsNullOrWhiteSpace(text) || DesignerProperties.GetIsInDesignMode(d)) return;

            var triggers = Regex.Matches(text, @"\[Event\s+(\w+)\]\s*=\s*\[Action\s+([^\]]+)\]")
                .Cast<Match>().Select(m => new { Event = m.Groups[1].Value, Action = m.Groups[2].Value }).ToList();
            if (triggers.Count == 0)
            {
                var defaultEvent = element.GetType().GetEvent("Click") != null ? "Click" : "Loaded";
                triggers = text.Split(';').Where(x => x.Trim().Length > 0)
                    .Select(x => new { Event = defaultEvent, Action = x }).ToList();
            }
            foreach (var trigger in triggers)
            {
                var eventInfo = element.GetType().GetEvent(trigger.Event);
                if (eventInfo == null)
                    throw new InvalidOperationException(element.GetType().Name + " has no event " + trigger.Event + ".");
                var handler = new Trigger(ActionMessage.Parse(trigger.Action), element);
                eventInfo.AddEventHandler(element, Delegate.CreateDelegate(eventInfo.EventHandlerType, handler, Trigger.FireMethod));
            }
        }

        /// <summary>
        /// Runs the action when the event fires. A Can&lt;Method&gt; property (or method) of the target enables the element,
        /// first when the element is loaded (as Caliburn 1.x, so after the window manager or conductor activated the
        /// model), then on each change of its target while loaded and each time the target reports a property change;
        /// an element whose IsEnabled is bound is left alone.
        /// </summary>
        sealed class Trigger
        {
            public static readonly MethodInfo FireMethod = typeof(Trigger).GetMethod("Fire");
            static readonly DependencyPropertyDescriptor TargetDescriptor =
                DependencyPropertyDescriptor.FromProperty(Action.TargetWithoutContextProperty, typeof(FrameworkElement));
            readonly ActionMessage _message;
            readonly FrameworkElement _source;
            INotifyPropertyChanged _guarded;
            string _guardProperty;
            MethodInfo _guardMethod;

            public Trigger(ActionMessage message, FrameworkElement source)
            {
                _message = message;
                _source = source;
                source.Loaded += (s, e) => UpdateAvailability();
                source.DataContextChanged += (s, e) => UpdateAvailability();
                if (TargetDescriptor != null) TargetDescriptor.AddValueChanged(source, (s, e) => UpdateAvailability());
                UpdateAvailability();
            }

            public void Fire(object sender, EventArgs e)
            {
                _message.Invoke(_source, e);
            }

            void UpdateAvailability()
            {
                if (!_source.IsLoaded) return;
                object target;
                var method = _message.FindMethod(_source, out target);
                var notifying = target as INotifyPropertyChanged;
                if (notifying != _guarded)
                {
                    if (_guarded != null) _guarded.PropertyChanged -= TargetPropertyChanged;
                    _guarded = notifying;
                    if (_guarded != null) _guarded.PropertyChanged += TargetPropertyChanged;
                }
                _guardProperty = null;
                _guardMethod = null;
                if (method == null || BindingOperations.GetBindingBase(_source, UIElement.IsEnabledProperty) != null) return;
                var guardName = "Can" + _message.MethodName;
                var property = ConventionManager.FindProperty(target.GetType(), guardName);
                if (property != null && property.PropertyType == typeof(bool) && property.GetGetMethod() != null)
                {
                    _guardProperty = property.Name;
                    _source.IsEnabled = (bool)property.GetValue(target, null);
                    return;
                }
                var guard = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == guardName && m.ReturnType == typeof(bool)
                                         && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(method.GetParameters().Select(p => p.ParameterType)));
                if (guard == null) return;
                _guardMethod = guard;
                var context = new ActionExecutionContext { Source = _source, Target = target, Method = method };
                _source.IsEnabled = (bool)guard.Invoke(target, _message.Arguments(method, context));
            }

            /// <summary>A guard property is read again when it (or every property) is reported changed; a guard method on any change.</summary>
            void TargetPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                var name = e.PropertyName;
                if (_guardMethod != null || (_guardProperty != null && (string.IsNullOrEmpty(name) || name == _guardProperty)))
                    Execute.OnUIThread(UpdateAvailability);
            }
        }
    }

    /// <summary>Action.TargetWithoutContext: the object whose methods the actions of this element and its children call (inherited down the tree).</summary>
    public static class Action
    {
        public static readonly DependencyProperty TargetWithoutContextProperty = DependencyProperty.RegisterAttached(
            "TargetWithoutContext", typeof(object), typeof(Action),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static object GetTargetWithoutContext(DependencyObject d)
        {
            return d.GetValue(TargetWithoutContextProperty);
        }

        public static void SetTargetWithoutContext(DependencyObject d, object value)
        {
            d.SetValue(TargetWithoutContextProperty, value);
        }
    }
}
