/*
 * Provides a templated modal message window with a caption, a message looked up through
 * LanguageReader, an icon chosen by message box image kind, and confirm and cancel buttons. Show
 * builds the dialog inside UIThread.Invoke, applies a style found by resource key and fills in its
 * properties. It then calls a shell blur routine by reflection, blocks in ShowDialog, resets the
 * shell effect and returns the result recorded by the button click. Any button click in the window
 * closes it, but only the two named template buttons change the result.
 */
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Common.Threads;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    [TemplatePart(Name = PART_ConfirmButton, Type = typeof(Button))]
    [TemplatePart(Name = PART_CancelButton, Type = typeof(Button))]
    public class MessageDialogEx : Window
    {
        #region Fields

        private const string PART_ConfirmButton = "PART_ConfirmButton";
        private const string PART_CancelButton = "PART_CancelButton";

        Button _cancelButton;

        /// <summary>
        /// The default is MessageBoxResult.None, which Show returns when the window closes without
        /// a click on either named button.
        /// </summary>
        protected MessageBoxResult MessageBoxResult;

        public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register("DisplayName", typeof(string), typeof(MessageDialogEx), new UIPropertyMetadata("提示信息"));

        public static readonly DependencyProperty DisplayContentProperty = DependencyProperty.Register("DisplayContent", typeof(string), typeof(MessageDialogEx), new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty ConfirmButtonTextProperty = DependencyProperty.Register("ConfirmButtonText", typeof(string), typeof(MessageDialogEx), new UIPropertyMetadata("确定"));

        public static readonly DependencyProperty CancelButtonTextProperty = DependencyProperty.Register("CancelButtonText", typeof(string), typeof(MessageDialogEx), new UIPropertyMetadata("取消"));

        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(MessageDialogEx), new UIPropertyMetadata(null));

        #endregion

        #region Properties

        public string DisplayName
        {
            get { return (string)GetValue(DisplayNameProperty); }
            set { SetValue(DisplayNameProperty, value); }
        }

        public string DisplayContent
        {
            get { return (string)GetValue(DisplayContentProperty); }
            set { SetValue(DisplayContentProperty, value); }
        }

        public string ConfirmButtonText
        {
            get { return (string)GetValue(ConfirmButtonTextProperty); }
            set { SetValue(ConfirmButtonTextProperty, value); }
        }

        public string CancelButtonText
        {
            get { return (string)GetValue(CancelButtonTextProperty); }
            set { SetValue(CancelButtonTextProperty, value); }
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        #endregion

        #region Constructors

        static MessageDialogEx()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MessageDialogEx), new FrameworkPropertyMetadata(typeof(MessageDialogEx)));
        }

        internal MessageDialogEx()
        {
            // The handler sits on the window for the bubbling Click event, so clicks on any Button
            // inside the template reach Button_Click.
            this.AddHandler(Button.ClickEvent, new RoutedEventHandler(Button_Click));
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Looks up a public, parameterless method by name on a type in another assembly and
        /// invokes it as static. A missing method is skipped quietly, while a missing assembly or
        /// type ends in an exception.
        /// </summary>
        private static void ApplyBlurEffect()
        {
            Assembly assembly = Assembly.Load("Quabevo.Shell.Interface");
            Type type = assembly.GetType("Quabevo.Shell.Interface.ViewModels.ViewManager");

            MethodInfo methodInfo = type.GetMethod("ApplyBlurEffect", new Type[0]);

            if (methodInfo == null) return;

            methodInfo.Invoke(null, null);
        }

        /// <summary>
        /// Same lookup as ApplyBlurEffect, for the method that undoes the effect.
        /// </summary>
        private static void ResetWindowEffect()
        {
            Assembly assembly = Assembly.Load("Quabevo.Shell.Interface");
            Type type = assembly.GetType("Quabevo.Shell.Interface.ViewModels.ViewManager");

            MethodInfo methodInfo = type.GetMethod("ResetWindowEffect", new Type[0]);

            if (methodInfo == null) return;

            methodInfo.Invoke(null, null);
        }

        protected void InitializeMessageBox(Window owner, string text, string caption, MessageBoxImage image, MessageBoxButton button, string confirmText, string cancelText)
        {
            // Only the message text goes through LanguageReader; the caption and button texts are
            // shown as passed.
            string resourceValue = LanguageReader.GetValue(text);
            this.DisplayContent = resourceValue;
            this.DisplayName = caption;
            this.Owner = owner;
            this.ConfirmButtonText = confirmText;
            this.CancelButtonText = cancelText;

            this.SetImageSource(image);

            // Button visibility is set on Loaded because the cancel button is only found in
            // OnApplyTemplate, which runs once the style's template is applied.
            this.Loaded += (s, e) =>
            {
                this.SetButtonStyle(button);
            };
        }

        public static MessageBoxResult Show(
            Window owner, 
            string messageText, 
            string caption, 
            MessageBoxImage image, 
            MessageBoxButton button, 
            string confirmText = "确定", 
            string cancelText = "取消", 
            string messageDialogExStyle = "DefaultMessageDialogExStyle")
        {
            MessageBoxResult msgResult = MessageBoxResult.None;
            UIThread.Invoke(() =>
            {
                MessageDialogEx dlg = new MessageDialogEx();
                // If no resource has this key, the cast yields null and the dialog gets no
                // explicit style, falling back to its default style key.
                Style style = Application.Current.TryFindResource(messageDialogExStyle) as Style;
                dlg.Style = style;

                dlg.InitializeMessageBox(owner, messageText, caption, image, button, confirmText, cancelText);
                ApplyBlurEffect();
                // ShowDialog blocks until the window closes, so the shell effect is reset and the
                // result read only after the user has answered.
                dlg.ShowDialog();
                ResetWindowEffect();
                msgResult = dlg.MessageBoxResult;
            });
            return msgResult;
        }

        public static MessageBoxResult ShowWarning(Window ownerWindow, 
            string messageText,
            MessageBoxButton button = MessageBoxButton.OK, 
            string confirmText = "确定",
            string cancelText = "取消",
            string messageDialogExStyle = "DefaultMessageDialogExStyle")
        {
            // Same as Show, with a fixed caption and the Exclamation icon.
            return Show(ownerWindow, messageText, "提示信息", MessageBoxImage.Exclamation, button, confirmText, cancelText, messageDialogExStyle);
        }

        private void SetImageSource(MessageBoxImage image)
        {
            string fileName = string.Empty;
            // Other names in the enum share these values, so Error and Stop map to the error icon,
            // Information to the success icon and Warning to the Exclamation icon. None or an
            // unknown value leaves ImageSource null.
            switch (image)
            {
                case MessageBoxImage.Hand:
                    fileName = "error_48.png";
                    break;
                case MessageBoxImage.Asterisk:
                    fileName = "success_48.png";
                    break;
                case MessageBoxImage.Question:
                    fileName = "help_48.png";
                    break;
                case MessageBoxImage.Exclamation:
                    fileName = "wrong_48.png";
                    break;
                case MessageBoxImage.None:
                default:
                    return;
            }
            // Builds a pack URI into another assembly's resources; for example, Question gives
            // .../MessageIcon/help_48.png.
            this.ImageSource = (ImageSource)new ImageSourceConverter().ConvertFromString(string.Format("pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/MessageIcon/{0}", fileName)); ;
        }


        private void SetButtonStyle(MessageBoxButton button)
        {
            // Only OK hides the cancel button; for every other choice both buttons stay visible.
            // Nothing happens if the template has no cancel part.
            switch (button)
            {
                case MessageBoxButton.OK:
                    if (_cancelButton != null)
                    {
                        _cancelButton.Visibility = Visibility.Collapsed;
                    }
                    break;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = e.OriginalSource as Button;
            if (button == null) return;

            // Matches the clicked button by name. Other buttons leave the result unchanged but
            // still close the window.
            switch (button.Name)
            {
                case PART_CancelButton:
                    MessageBoxResult = MessageBoxResult.Cancel;
                    break;
                case PART_ConfirmButton:
                    MessageBoxResult = MessageBoxResult.OK;
                    break;
                default:
                    break;
            }

            this.CloseWindow();
        }

        private void CloseWindow()
        {
            this.Close();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Null when the template lacks a Button named PART_CancelButton.
            this._cancelButton = this.GetTemplateChild(PART_CancelButton) as Button;
        }
        #endregion
    }
}
