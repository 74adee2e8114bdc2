// Stand-in for the WPF Toolkit's DataGrid column header, in Microsoft.Windows.Controls where this code's XAML styles it; draws nothing of its own.
using System.Windows.Controls.Primitives;

namespace Microsoft.Windows.Controls
{
    public class DataGridColumnHeader : ButtonBase
    {
    }
}
