/*
 * On construction, points ClassFactory's instance lookup at this class's GetInstance and adds
 * global text resources to the application. By default, GetInstance builds a new object of the
 * requested service type on every call, and subclasses can override it. OnStartup is overridden to
 * do nothing, so derived bootstrappers choose what to show.
 */
using System;
using System.Windows;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Container;
using Caliburn.Micro;
using System.Windows.Media;
using System.Windows.Controls;

namespace Quabevo.Tool.DataRepair
{
    class BootstrapperBase : Bootstrapper<object>
    {
        public BootstrapperBase()
            : base(true)
        {
            // From here on, every ClassFactory instance request goes through the virtual
            // GetInstance, so a subclass override is used too.
            ClassFactory.Getinstance = (componentFullName, serviceType, key) => GetInstance(componentFullName, serviceType, key);
            ChangedFontStyle();
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
        }

        protected virtual object GetInstance(string componentFullName, System.Type serviceType, object key)
        {
            // Each call creates a fresh instance, so serviceType must be a concrete type with a
            // public parameterless constructor or Activator throws.
            return Activator.CreateInstance(serviceType);
        }

        private void ChangedFontStyle()
        {
            Style txtStyle = new Style(typeof(TextBlock));
            BrushConverter converter = new BrushConverter();
            SolidColorBrush normalTextBrush = new SolidColorBrush();
            ColorConverter solidColorConverter = new ColorConverter();
            Color normalTextColor = new Color();

            // When the OS product name contains XP, it uses a different font family and a slightly
            // lighter text color than other systems.
            if (SysHelper.OSProductName.Contains("XP"))
            {
                Application.Resources.Add("GlobleFont", new FontFamily("SimSun"));
                txtStyle.Setters.Add(new Setter(TextBlock.FontFamilyProperty, new FontFamily("SimSun")));
                normalTextBrush = (SolidColorBrush)converter.ConvertFrom("#FF333333");
                normalTextColor = (Color)solidColorConverter.ConvertFrom("#FF333333");
            }

            else
            {
                Application.Resources.Add("GlobleFont", new FontFamily("Microsoft YaHei"));
                txtStyle.Setters.Add(new Setter(TextBlock.FontFamilyProperty, new FontFamily("Microsoft YaHei")));
                normalTextBrush = (SolidColorBrush)converter.ConvertFrom("#FF222222");
                normalTextColor = (Color)solidColorConverter.ConvertFrom("#FF222222");
            }

            txtStyle.Setters.Add(new Setter(TextBlock.FontSizeProperty, (double)12));
            txtStyle.Setters.Add(new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            // Keyed by the TextBlock type, this style becomes the implicit default for every
            // TextBlock without an explicit style, applying font, size 12 and ellipsis trimming.
            Application.Resources.Add(typeof(TextBlock), txtStyle);
            Application.Resources.Add("NormalTextBrush", normalTextBrush);
            Application.Resources.Add("NormalTextColor", normalTextColor);
            Application.Resources.Add("GlobleFontSize", (double)12);
        }
    }
}
