/*
 * A button that shows a web address as its content and opens it on click. Changes to Weblink
 * rebuild Content, which shows "--" or nothing when the address is empty, depending on
 * IsDisplaySignText. A click turns the address into an absolute http or https URI and starts it as
 * a process. If that throws, it tries a second process with the address as a quoted argument.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public class WeblinkButton : Button
    {
        //网络链接地址 
        public static readonly DependencyProperty WeblinkProperty = DependencyProperty.Register(
            "Weblink", typeof(string), typeof(WeblinkButton), new UIPropertyMetadata(string.Empty, OnPropertyChanged));
        //是否显示 暂无
        public static readonly DependencyProperty IsDisplaySignTextProperty = DependencyProperty.Register(
            "IsDisplaySignText", typeof(bool), typeof(WeblinkButton), new UIPropertyMetadata(true));

        static WeblinkButton()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(WeblinkButton), new FrameworkPropertyMetadata(typeof(WeblinkButton)));
        }

        public WeblinkButton()
        {
            // Runs before any XAML or style values are applied, so the flag is read at its default
            // of true and Content starts as "--".
            if (IsDisplaySignText)
            {
                this.Content = "--";
            }
            else
            {
                this.Content = string.Empty;
            }
        }

        //网络链接地址 
        public string Weblink
        {
            get
            {
                return (string)GetValue(WeblinkProperty);
            }
            set
            {
                SetValue(WeblinkProperty, value);
            }
        }

        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var weblink = d as WeblinkButton;
            weblink.SetFormatWeblink();
        }

        //暂无 是否显示 
        public bool IsDisplaySignText
        {
            get { return (bool)GetValue(IsDisplaySignTextProperty); }
            set { SetValue(IsDisplaySignTextProperty, value); }
        }


        private void SetFormatWeblink()
        {
            // A null or empty address shows the placeholder; any other value is shown exactly as
            // stored, untrimmed.
            if (string.IsNullOrEmpty(this.Weblink))
            {
                if (this.IsDisplaySignText)
                {
                    this.Content = "--";
                }
                else
                {
                    this.Content = string.Empty;
                }
                return;
            }

            this.Content = this.Weblink;
        }

        //响应单击 进入网络链接地址 
        protected override void OnClick()
        {
            base.OnClick();
            var link = this.Weblink;

            if (string.IsNullOrEmpty(link)) { return; }

            Uri uri;
            // Addresses that cannot be made into an http or https URI are ignored without any
            // message.
            if (!TryGetWebUri(link.Trim(), out uri)) { return; }
            var address = uri.AbsoluteUri;

            try
            {
                Process.Start(address);

            }
            catch (Exception)
            {
                try
                {
                    // Embedded quotes are escaped as %22 and the whole address is wrapped in
                    // quotes, so it reaches the process as a single argument.
                    Process.Start("iexplore.exe", "\"" + address.Replace("\"", "%22") + "\"");
                }
                catch (Exception)
                {
                    // No browser could be started; the click is ignored.
                }
            }
        }

        private static bool TryGetWebUri(string link, out Uri uri)
        {
            if (Uri.TryCreate(link, UriKind.Absolute, out uri) && IsWebScheme(uri))
            {
                return true;
            }

            return Uri.TryCreate(Uri.UriSchemeHttp + Uri.SchemeDelimiter + link, UriKind.Absolute, out uri) && IsWebScheme(uri);
        }

        private static bool IsWebScheme(Uri uri)
        {
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
        }
    }
}
