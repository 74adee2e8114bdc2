// Stands in for Caliburn.Micro 1.x: finding the view of a view model, binding the two, and showing view models in windows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Caliburn.Micro.Xaml;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);
        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    /// <summary>The assemblies searched for views.</summary>
    public static class AssemblySource
    {
        public static readonly IList<Assembly> Instance = new List<Assembly>();
    }

    /// <summary>Finds and creates the view of a view model by name: Name.ViewModels.XViewModel gives Name.Views.XView.</summary>
    static class ViewLocator
    {
        public static UIElement LocateForModel(object model, object context = null)
        {
            // A view the model already has is shown again (taken out of where it was shown before), except a window.
            var viewAware = model as IViewAware;
            var existing = viewAware == null ? null : viewAware.GetView(context) as UIElement;
            if (existing != null && !(existing is Window))
            {
                Detach(existing);
                return existing;
            }
            var modelType = model.GetType();
            var viewType = LocateTypeForModelType(modelType);
            if (viewType == null)
                return new TextBlock { Text = "Cannot find view for " + modelType.FullName + "." };
            var view = (UIElement)Activator.CreateInstance(viewType);
            // A XAML view without a constructor of its own has not loaded its content yet.
            var initialize = viewType.GetMethod("InitializeComponent", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (initialize != null) initialize.Invoke(view, null);
            return view;
        }

        static void Detach(UIElement view)
        {
            var element = view as FrameworkElement;
            var parent = element == null ? null : element.Parent;
            if (parent is ContentControl && ((ContentControl)parent).Content == view) ((ContentControl)parent).Content = null;
            var presenter = VisualTreeHelper.GetParent(view) as ContentPresenter;
            if (presenter != null && presenter.Content == view) presenter.Content = null;
        }

        static Type LocateTypeForModelType(Type modelType)
        {
            var name = modelType.FullName;
            if (!name.EndsWith("ViewModel")) return null;
            var sameNamespace = name.Substring(0, name.Length - "Model".Length);
            var candidates = new[] { sameNamespace.Replace(".ViewModels.", ".Views."), sameNamespace };
            var assemblies = AssemblySource.Instance.ToArray().Concat(new[] { modelType.Assembly }).Distinct();
            return candidates
                .SelectMany(candidate => assemblies.Select(assembly => assembly.GetType(candidate)))
                .FirstOrDefault(type => type != null && typeof(UIElement).IsAssignableFrom(type));
        }
    }

    /// <summary>Binds a view model to its view: name conventions, data context, and the view handed to the model.</summary>
    static class ViewModelBinder
    {
        static readonly ConditionalWeakTable<FrameworkElement, object> ConventionsApplied = new ConditionalWeakTable<FrameworkElement, object>();

        public static void Bind(object model, UIElement view, object context)
        {
            var element = view as FrameworkElement;
            if (element != null)
            {
                // A view shown again keeps the conventions it got the first time.
                object applied;
                if (!ConventionsApplied.TryGetValue(element, out applied))
                {
                    ConventionsApplied.Add(element, model);
                    ApplyConventions(model, element);
                }
                element.DataContext = model;
            }
            var viewAware = model as IViewAware;
            if (viewAware != null) viewAware.AttachView(view, context);
        }

        /// <summary>
        /// A named button or menu item runs the model's public method of that name when clicked (the first one found,
        /// the most derived class first; its parameters are filled by name, see ActionMessage); any other named element
        /// binds to the model's property of its name (see ConventionManager). A button that already has an action is left alone.
        /// </summary>
        public static void ApplyConventions(object model, FrameworkElement root)
        {
            var modelType = model.GetType();
            var methods = ActionMessage.MostDerivedFirst(modelType.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => !m.IsSpecialName)).ToList();
            foreach (var element in NamedElements(root, root))
            {
                if (element is ButtonBase || element is MenuItem)
                {
                    var method = methods.FirstOrDefault(m => m.Name == element.Name);
                    if (method != null)
                    {
                        if (Message.GetAttach(element) == null) Message.SetAttach(element, ActionText(method));
                        continue;
                    }
                    if (element is MenuItem) continue;
                }
                ConventionManager.BindProperty(modelType, element);
            }
        }

        /// <summary>"M" or "M(a, b)": each parameter is filled from the element of its name, or is a special value ($eventArgs ...).</summary>
        static string ActionText(MethodInfo method)
        {
            var parameters = method.GetParameters();
            if (parameters.Length == 0) return method.Name;
            return method.Name + "(" + string.Join(", ", parameters.Select(p =>
                ActionMessage.IsSpecialValue("$" + p.Name) ? "$" + p.Name.ToLowerInvariant() : p.Name)) + ")";
        }

        /// <summary>Named elements of the view, not looking into the views nested in it (a named nested view is itself included).</summary>
        static IEnumerable<FrameworkElement> NamedElements(FrameworkElement root, DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<FrameworkElement>())
            {
                if (child is Window) continue;
                if (!string.IsNullOrEmpty(child.Name)) yield return child;
                if (child is UserControl) continue;
                foreach (var nested in NamedElements(root, child)) yield return nested;
            }
        }
    }

    /// <summary>Shows a view model in a window; the window and the view model close together.</summary>
    public class WindowManager : IWindowManager
    {
        public virtual bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            return CreateWindow(rootModel, true, context, settings).ShowDialog();
        }

        public virtual void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            CreateWindow(rootModel, false, context, settings).Show();
        }

        /// <summary>
        /// The view is used as the window when it is one; any other view is put in a new window
        /// sized to it. Settings name window properties (e.g. Owner, ShowInTaskbar) and their values.
        /// </summary>
        protected virtual Window CreateWindow(object rootModel, bool isDialog, object context, IDictionary<string, object> settings)
        {
            var view = ViewLocator.LocateForModel(rootModel, context);
            var window = view as Window;
            if (window == null)
            {
                window = new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
                window.DataContext = rootModel;
            }
            ViewModelBinder.Bind(rootModel, view, context);

            if (rootModel is IHaveDisplayName && window.ReadLocalValue(Window.TitleProperty) == DependencyProperty.UnsetValue)
                window.SetBinding(Window.TitleProperty, new Binding("DisplayName") { Mode = BindingMode.TwoWay });

            var owner = InferOwner(window);
            if (owner != null && window.Owner == null && isDialog)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else if (window.WindowStartupLocation == WindowStartupLocation.Manual)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            if (settings != null)
            {
                foreach (var setting in settings)
                {
                    var property = window.GetType().GetProperty(setting.Key);
                    if (property != null) property.SetValue(window, setting.Value, null);
                }
            }

            new WindowConductor(rootModel, window);
            return window;
        }

        static Window InferOwner(Window window)
        {
            var application = Application.Current;
            if (application == null) return null;
            var active = application.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? application.MainWindow;
            return active == window || active == null || !active.IsLoaded ? null : active;
        }

        /// <summary>
        /// Activates the model with its window; closing the window asks the model (IGuardClose) and
        /// then closes it; closing the model closes the window.
        /// </summary>
        sealed class WindowConductor
        {
            readonly object _model;
            readonly Window _window;
            bool _closedByView;
            bool _closedByModel;
            bool _closeAllowed;

            public WindowConductor(object model, Window window)
            {
                _model = model;
                _window = window;
                model.TryActivate();
                var deactivatable = model as IDeactivate;
                if (deactivatable != null)
                {
                    window.Closed += WindowClosed;
                    deactivatable.Deactivated += ModelDeactivated;
                }
                if (model is IGuardClose) window.Closing += WindowClosing;
            }

            void WindowClosed(object sender, EventArgs e)
            {
                _window.Closed -= WindowClosed;
                _window.Closing -= WindowClosing;
                if (_closedByModel) return;
                _closedByView = true;
                _model.TryDeactivate(true);
                ((IDeactivate)_model).Deactivated -= ModelDeactivated;
            }

            void ModelDeactivated(object sender, DeactivationEventArgs e)
            {
                if (!e.WasClosed) return;
                ((IDeactivate)_model).Deactivated -= ModelDeactivated;
                if (_closedByView) return;
                _closedByModel = true;
                _closeAllowed = true;
                _window.Close();
            }

            void WindowClosing(object sender, CancelEventArgs e)
            {
                if (e.Cancel) return;
                if (_closeAllowed)
                {
                    _closeAllowed = false;
                    return;
                }
                // The model may answer at once (decide here) or later (cancel now, close again then).
                var answered = false;
                var waiting = false;
                ((IGuardClose)_model).CanClose(canClose => Execute.OnUIThread(() =>
                {
                    answered = true;
                    if (!waiting)
                    {
                        e.Cancel = !canClose;
                        return;
                    }
                    if (!canClose) return;
                    _closeAllowed = true;
                    _window.Close();
                }));
                if (answered) return;
                waiting = true;
                e.Cancel = true;
            }
        }
    }
}
