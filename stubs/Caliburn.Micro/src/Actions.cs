// Stands in for Caliburn.Micro 1.x: actions (an element's event calls a view model method), their pre-processors, and the attached properties the views set.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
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

        /// <summary>
        /// Finds the first target up the tree (the element's action target, then the data contexts)
        /// with a public method of this name, runs the method's pre-processors and then the method.
        /// </summary>
        public void Invoke(FrameworkElement source, object eventArgs)
        {
            foreach (var target in Targets(source))
            {
                var methods = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == MethodName).ToList();
                var method = methods.FirstOrDefault(m => m.GetParameters().Length == Parameters.Count) ?? methods.FirstOrDefault();
                if (method == null) continue;

                TargetModel = target;
                var context = new ActionExecutionContext { Source = source, EventArgs = eventArgs, Target = target, Method = method };
                foreach (var attribute in method.GetCustomAttributes(true))
                {
                    if (attribute is IPreProcessor && !((IPreProcessor)attribute).Execute()) return;
                    if (attribute is IPreProcessorWithScreen && !((IPreProcessorWithScreen)attribute).Execute(target)) return;
                }
                var parameterInfos = method.GetParameters();
                var arguments = parameterInfos.Select((p, i) => i < Parameters.Count
                    ? Argument(Parameters[i], p.ParameterType, context)
                    : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)).ToArray();
                try
                {
                    method.Invoke(target, arguments);
                }
                catch (TargetInvocationException ex)
                {
                    throw new CaliburnException(ex.InnerException, target, arguments, method.Name);
                }
                return;
            }
            throw new InvalidOperationException("No target found for method " + MethodName + ".");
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

        static object Argument(string text, Type type, ActionExecutionContext context)
        {
            switch (text.ToLowerInvariant())
            {
                case "$source": return context.Source;
                case "$eventargs": return context.EventArgs;
                case "$datacontext": return context.Source.DataContext;
                case "$executioncontext": return context;
            }
            if (text.Length >= 2 && (text[0] == '\'' || text[0] == '"')) text = text.Substring(1, text.Length - 2);
            if (type.IsAssignableFrom(typeof(string))) return text;
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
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
            if (e.NewValue != null)
            {
                view = ViewLocator.LocateForModel(e.NewValue);
                ViewModelBinder.Bind(e.NewValue, view, null);
            }
            if (d is ContentControl) ((ContentControl)d).Content = view;
            else if (d is ContentPresenter) ((ContentPresenter)d).Content = view;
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

        sealed class Trigger
        {
            public static readonly MethodInfo FireMethod = typeof(Trigger).GetMethod("Fire");
            readonly ActionMessage _message;
            readonly FrameworkElement _source;

            public Trigger(ActionMessage message, FrameworkElement source)
            {
                _message = message;
                _source = source;
            }

            public void Fire(object sender, EventArgs e)
            {
                _message.Invoke(_source, e);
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
