// Stand-in for the WPF Toolkit's DataGrid header row (Microsoft.Windows.Controls.Primitives.DataGridColumnHeadersPresenter); draws nothing of its own.
using System.Windows.Controls;

namespace Microsoft.Windows.Controls.Primitives
{
    public class DataGridColumnHeadersPresenter : ItemsControl
    {
    }
}
