using System.Windows;

// The controls of this assembly that name themselves as their style key find their default style in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
