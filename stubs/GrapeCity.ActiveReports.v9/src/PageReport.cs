// Stand-in for GrapeCity.ActiveReports.PageReport and its data-source event (ActiveReports 9): reads a report definition and names its data sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GrapeCity.ActiveReports.Document;

namespace GrapeCity.ActiveReports
{
    public class LocateDataSourceEventArgs : EventArgs
    {
        public LocateDataSourceEventArgs(string dataSourceName, string dataSetName)
        {
            DataSourceName = dataSourceName;
            DataSetName = dataSetName;
        }

        public string DataSourceName { get; private set; }

        public string DataSetName { get; private set; }

        /// <summary>The data the handler supplies for the data set.</summary>
        public object Data { get; set; }
    }

    public delegate void LocateDataSourceEventHandler(object sender, LocateDataSourceEventArgs args);

    public class ReportException : Exception
    {
        public ReportException(string message)
            : base(message)
        {
        }
    }

    /// <summary>A page report: its definition (RDL XML) and the document made from it.</summary>
    public class PageReport : IDisposable
    {
        private PageDocument _document;

        public PageReport(TextReader reader)
        {
            XDocument definition;
            try
            {
                definition = XDocument.Load(reader);
            }
            catch (System.Xml.XmlException ex)
            {
                throw new ReportException("The report definition is not valid XML: " + ex.Message);
            }

            DataSets = definition.Descendants()
                .Where(e => e.Name.LocalName == "DataSet" && e.Attribute("Name") != null)
                .Select(e => new KeyValuePair<string, string>(
                    (string)e.Descendants().FirstOrDefault(d => d.Name.LocalName == "DataSourceName"),
                    (string)e.Attribute("Name")))
                .ToList();
        }

        public PageDocument Document
        {
            get { return _document ?? (_document = new PageDocument(this)); }
        }

        /// <summary>Each data set of the definition: its data source name (key) and its own name (value).</summary>
        internal IList<KeyValuePair<string, string>> DataSets { get; private set; }

        public void Dispose()
        {
            if (_document != null)
            {
                _document.Dispose();
                _document = null;
            }
        }
    }
}
