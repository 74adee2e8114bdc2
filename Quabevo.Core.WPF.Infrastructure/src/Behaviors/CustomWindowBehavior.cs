/*
 * Attached properties that turn buttons and other elements into window chrome: close, maximize
 * toggle, minimize, fixed-state and drag-move handles. Each change callback passes the target to
 * SaftyInvoke with a lambda that subscribes a handler. Each handler finds the Window ancestor when
 * the event fires and acts on it. KillProcessMode and IsMinimizedChildView are flags that these
 * handlers write on windows. The close handler resets KillProcessMode, and the minimize handler
 * raises IsMinimizedChildView on the main window while it minimizes that window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class CustomWindowBehavior
    {
        #region Fields
        /// <summary>
        /// Value type of KillProcessMode. The close button writes CloseNormally, which is also the
        /// default.
        /// </summary>
        public enum ShellViewCloseMode
        {
            CloseNormally,
            Abnormally
        };

        /// <summary>
        /// The Click handler reads the button's current WindowState value at click time. The
        /// callback does not read the new value: each change subscribes one more Click handler, and
        /// nothing removes it.
        /// </summary>
        public static readonly DependencyProperty WindowStateProperty = DependencyProperty.RegisterAttached("WindowState",
            typeof(WindowState),
            typeof(CustomWindowBehavior),
            new PropertyMetadata((d, args) => d.SaftyInvoke<ButtonBase>(btn => btn.Click += (param, param1) =>
                {
                    var window = btn.FindAncestor<Window>();
                    if (window != null)
                    {
                        window.WindowState = GetWindowState(btn);
                    }
                })));

        public static readonly DependencyProperty OpenOnScreenCenterProperty =
            DependencyProperty.RegisterAttached("OpenOnScreenCenter",
                typeof (bool),
                typeof(CustomWindowBehavior),
                new UIPropertyMetadata(false, (d, e) =>
                {
                }));

        public static readonly DependencyProperty MakeCoverToOwnerProperty =
            DependencyProperty.RegisterAttached("MakeCoverToOwner",
                typeof (bool),
                typeof(CustomWindowBehavior),
                new UIPropertyMetadata(false, (d, e) =>
                {
                }));

        /// <summary>
        /// Lives on the Window. It is reset to CloseNormally by the close button just before the
        /// window closes, so a value set earlier is overwritten by then.
        /// </summary>
        public static readonly DependencyProperty KillProcessModeProperty =
            DependencyProperty.RegisterAttached("KillProcessMode",
                typeof (ShellViewCloseMode),
                typeof(CustomWindowBehavior),
                new UIPropertyMetadata(ShellViewCloseMode.CloseNormally));

        /// <summary>
        /// Set on Application.Current.MainWindow by the minimize handler. It is true only during
        /// the step that minimizes the main window.
        /// </summary>
        public static readonly DependencyProperty IsMinimizedChildViewProperty =
            DependencyProperty.RegisterAttached("IsMinimizedChildView",
                typeof(bool),
                typeof(CustomWindowBehavior),
                new UIPropertyMetadata(false));

        /// <summary>
        /// As with the other button properties, any value change, including a change to false, adds
        /// a Click handler.
        /// </summary>
        public static readonly DependencyProperty IsCloseButtonProperty =
            DependencyProperty.RegisterAttached("IsCloseButton",
                typeof (bool),
                typeof(CustomWindowBehavior),
                new UIPropertyMetadata(false, (d, args) => d.SaftyInvoke<ButtonBase>(btn => btn.Click += (dd, e) =>
                {
                    var window = btn.FindAncestor<Window>();
                    if (window != null)
                    {
                        // Written before Close so that code reading the mode while the window
                        // closes sees CloseNormally.
                        SetKillProcessMode(window, ShellViewCloseMode.CloseNormally);
                        window.Close();
                    }
                })));

        public static readonly DependencyProperty IsMaxButtonProperty =
            DependencyProperty.RegisterAttached("IsMaxButton",
                typeof(bool),
                typeof(CustomWindowBehavior),
                new UIPropertyMetadata(false, (d, args) => d.SaftyInvoke<ButtonBase>(btn => btn.Click += (dd, e) =>
                {
                    var window = btn.FindAncestor<Window>();
                    if (window != null)
                    {
                        // Maximized goes to Normal. Any other state, Normal or Minimized, goes to
                        // Maximized.
                        window.WindowState = window.WindowState == WindowState.Maximized
                                            ? WindowState.Normal
                                            : WindowState.Maximized;
                    }
                })));


        public static readonly DependencyProperty IsMinButtonProperty =
            DependencyProperty.RegisterAttached("IsMinButton",
                typeof (bool),
                typeof(CustomWindowBehavior),
                new UIPropertyMetadata(false, (d, args) => d.SaftyInvoke<ButtonBase>(btn => btn.Click += (dd, e) =>
                {
                    var window = btn.FindAncestor<Window>();
                    if (window != null)
                    {
                        window.WindowState = WindowState.Minimized;

                        // For a modal window with an owner, the whole owner chain is minimized as
                        // well.
                        if (window.Owner != null && window.IsModal())
                        {
                            var ownerWin = window.Owner;
                            // Walks up Owner links until one is null. Example: dialog, then child
                            // window, then MainWindow. The child is minimized, then the flag is
                            // set, the main window is minimized, and the loop ends.
                            while (ownerWin != null)
                            {
                                if (ownerWin == Application.Current.MainWindow)
                                {
                                    SetIsMinimizedChildView(Application.Current.MainWindow, true);
                                }

                                ownerWin.WindowState = WindowState.Minimized;
                                ownerWin = ownerWin.Owner;
                            }
                            // Runs after the loop whether or not the main window was in the chain,
                            // so the flag is false again once the handler returns.
                            SetIsMinimizedChildView(Application.Current.MainWindow, false);
                        }
                    }
                })));

        public static readonly DependencyProperty IsDragMoveProperty =
            DependencyProperty.RegisterAttached("IsDragMove",
                typeof(bool),
                typeof(CustomWindowBehavior),
                new UIPropertyMetadata(false, (d, args) => d.SaftyInvoke<FrameworkElement>(element =>
                {
                    // The window is resolved once, when the value changes, and is captured by the
                    // handler. If it is null, drag-move is never wired for this element.
                    var w = element.FindAncestor<Window>();

                    if (w == null)
                        return;

                    // DragMove is called from a left-button-down handler, so the left button is
                    // pressed when DragMove runs.
                    element.MouseLeftButtonDown += (param, param1) => w.DragMove(); ;
                })));

        #endregion

        #region Properties

        /// <summary>
        /// Typed on ButtonBase, so this value can only be set on buttons. It is read back when the
        /// button is clicked.
        /// </summary>
        public static WindowState GetWindowState(ButtonBase obj)
        {
            return (WindowState)obj.GetValue(WindowStateProperty);
        }

        public static void SetWindowState(ButtonBase obj, WindowState value)
        {
            obj.SetValue(WindowStateProperty, value);
        }

        /// <summary>
        /// Typed on Window, unlike most accessors here, which take any DependencyObject.
        /// </summary>
        public static bool GetOpenOnScreenCenter(Window obj)
        {
            return (bool)obj.GetValue(OpenOnScreenCenterProperty);
        }

        public static void SetOpenOnScreenCenter(Window obj, bool value)
        {
            obj.SetValue(OpenOnScreenCenterProperty, value);
        }

        public static bool GetMakeCoverToOwner(DependencyObject obj)
        {
            return (bool)obj.GetValue(MakeCoverToOwnerProperty);
        }

        public static void SetMakeCoverToOwner(DependencyObject obj, bool value)
        {
            obj.SetValue(MakeCoverToOwnerProperty, value);
        }

        public static ShellViewCloseMode GetKillProcessMode(DependencyObject obj)
        {
            return (ShellViewCloseMode)obj.GetValue(KillProcessModeProperty);
        }

        public static void SetKillProcessMode(DependencyObject obj, ShellViewCloseMode value)
        {
            obj.SetValue(KillProcessModeProperty, value);
        }

        public static bool GetIsMinimizedChildView(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMinimizedChildViewProperty);
        }

        public static void SetIsMinimizedChildView(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMinimizedChildViewProperty, value);
        }

        public static bool GetIsCloseButton(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsCloseButtonProperty);
        }

        public static void SetIsCloseButton(DependencyObject obj, bool value)
        {
            obj.SetValue(IsCloseButtonProperty, value);
        }

        public static bool GetIsMaxButton(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMaxButtonProperty);
        }

        public static void SetIsMaxButton(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMaxButtonProperty, value);
        }

        public static bool GetIsMinButton(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMinButtonProperty);
        }

        public static void SetIsMinButton(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMinButtonProperty, value);
        }

        public static bool GetIsDragMove(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDragMoveProperty);
        }

        public static void SetIsDragMove(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDragMoveProperty, value);
        }

        #endregion
    }
}
