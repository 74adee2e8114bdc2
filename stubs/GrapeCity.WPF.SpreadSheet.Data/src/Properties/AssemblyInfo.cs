// Stand-in assembly attributes: the spread control stand-in links its sheets to their workbook.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("GrapeCity.WPF.SpreadSheet.UI")]
