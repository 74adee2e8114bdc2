// Stand-in for Microsoft.Reporting.WinForms.LocalReport and its data sources (Microsoft.ReportViewer.WinForms): holds the definition path and data; processes nothing.
using System.Collections.ObjectModel;

namespace Microsoft.Reporting.WinForms
{
    public class LocalReport
    {
        private readonly ReportDataSourceCollection _dataSources = new ReportDataSourceCollection();

        public string ReportPath { get; set; }

        public string DisplayName { get; set; }

        public ReportDataSourceCollection DataSources
        {
            get { return _dataSources; }
        }
    }

    public sealed class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }
}
