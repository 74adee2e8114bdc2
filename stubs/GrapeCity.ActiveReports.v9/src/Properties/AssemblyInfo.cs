// Stand-in assembly attributes: the viewer stand-in asks a document to locate its data.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("GrapeCity.ActiveReports.Viewer.Wpf.v9")]
