namespace Microsoft.Windows.Controls.DataGridEx
{
    /// <summary>
    /// The grid the views declare as DataGridEx: the toolkit DataGrid with its columns.
    /// </summary>
    public class DataGridEx : DataGrid
    {
    }

    /// <summary>
    /// Text column of a DataGridEx.
    /// </summary>
    public class DataGridExTextColumn : DataGridTextColumn
    {
    }
}
