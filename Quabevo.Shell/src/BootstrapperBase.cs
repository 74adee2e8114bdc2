/*
 * Base bootstrapper for AppBootstrapper, built on Caliburn.Micro's Bootstrapper<object>. Its
 * constructor points ClassFactory's instance hook at GetInstance and routes IocApp lookups to
 * ClassFactory.GetInstance, so both reach one container. It also adds the application-wide text
 * resources: fonts, a default TextBlock style, text brush, colour and size. OnStartup is
 * overridden with an empty body, so the base class shows no root view model, and the shell is
 * opened by the derived Configure.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Controls;
using Caliburn.Micro;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.Container;
using Quabevo.View.Base;
using Quabevo.Core.Common;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Shell.ViewModels;
using Quabevo.Data.Service;
using Quabevo.Shell.Views;
using Quabevo.View.Report.ViewModels;
using Quabevo.View.Report.Specific;
using Quabevo.View.Infrastructure.ViewModels.SpecFunc;
using Quabevo.View.Report.ViewModels.ReportShop;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Specific;
using Quabevo.View.Interface.Infrastructure.SpecFunc;
using Quabevo.Shell.ViewModels.GenericViews.MenuFunction;
using Quabevo.Core.ViewModelComponent.Special;

namespace Quabevo.Shell
{
    class BootstrapperBase : Bootstrapper<object> {
        public BootstrapperBase()
            : base(true) {
            // GetInstance builds the requested type with its parameterless constructor and ignores
            // the component name and key.
            ClassFactory.Getinstance = new Func<string, Type, object, object>(GetInstance);
            // The older repositories resolve through IocApp (e.g. NHibernate's ISessionFactory): from the same container.
            IocApp.GetInstance = (componentFullName, serviceType, key) => ClassFactory.GetInstance(serviceType);

            this.ChangedFontStyle();
        }

        /// <summary>
        /// Empty on purpose, so the base startup does not try to display a root view for the object
        /// type argument.
        /// </summary>
        protected override void OnStartup(object sender, StartupEventArgs e) { }
        protected virtual object GetInstance(string componentFullName, Type serviceType, object key) {
            return Activator.CreateInstance(serviceType);
        }

        /// <summary>
        /// 整体应用程序仅此出全局变更字体
        /// </summary>
        private void ChangedFontStyle() {
            // ResourceDictionary.Add throws on an existing key, so this method can run only once
            // per application.
            var style = new System.Windows.Style(typeof(TextBlock));
            var brushConverter = new BrushConverter();
            var brush = new SolidColorBrush();
            var converter = new ColorConverter();
            Color forecolor= new Color();

            // An OS name containing XP gets SimSun with a #FF333333 text colour. Every other
            // system gets Microsoft YaHei with #FF222222.
            if (SysHelper.OSProductName.Contains("XP")) {
                Application.Resources.Add("GlobleFont",new FontFamily("SimSun"));
                style.Setters.Add(new Setter(TextBlock.FontFamilyProperty, new FontFamily("SimSun")));
                brush = (SolidColorBrush)brushConverter.ConvertFrom("#FF333333");
                forecolor = (Color)converter.ConvertFrom("#FF333333");
            }
            else {
                Application.Resources.Add("GlobleFont", new FontFamily("Microsoft YaHei"));
                style.Setters.Add(new Setter(TextBlock.FontFamilyProperty, new FontFamily("Microsoft YaHei")));
                brush = (SolidColorBrush)brushConverter.ConvertFrom("#FF222222");
                forecolor = (Color)converter.ConvertFrom("#FF222222");
            }

            // The size, ellipsis trimming and Ideal formatting apply on every system, after the
            // font choice above.
            style.Setters.Add(new Setter(TextBlock.FontSizeProperty, (double)12));
            style.Setters.Add(new Setter(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis));
            style.Setters.Add(new Setter(TextOptions.TextFormattingModeProperty, TextFormattingMode.Ideal));

            // Keyed by typeof(TextBlock), the style becomes the implicit default for every
            // TextBlock that sets no style of its own. The string keys below are for explicit
            // resource lookups.
            Application.Resources.Add(typeof(TextBlock), style);
            Application.Resources.Add("NormalTextBrush", brush);
            Application.Resources.Add("NormalTextColor", forecolor);
            Application.Resources.Add("GlobleFontSize", (double)12);
        }
    }
}
