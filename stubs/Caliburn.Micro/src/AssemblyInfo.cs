// Stands in for Caliburn.Micro 1.x: the XAML namespace the views use (xmlns:cal="http://www.caliburnproject.org").
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]
[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro.Xaml")]
[assembly: XmlnsPrefix("http://www.caliburnproject.org", "cal")]
