// Stand-in for the WPF Toolkit's XAML namespace mapping: http://schemas.microsoft.com/wpf/2008/toolkit names these CLR namespaces.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/wpf/2008/toolkit", "Microsoft.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/wpf/2008/toolkit", "Microsoft.Windows.Controls.Primitives")]
