// Stand-in for GrapeCity.ActiveReports.Document.PageDocument (ActiveReports 9): asks its owner for each data set's data; renders nothing.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using GrapeCity.ActiveReports.Extensibility.Rendering;
using GrapeCity.ActiveReports.Extensibility.Rendering.IO;

namespace GrapeCity.ActiveReports.Document
{
    /// <summary>
    /// LocateData refills the data, keyed by data set name, on each call, and Dispose empties it;
    /// Render throws here, whereas ActiveReports renders the pages through the extension it is
    /// given.
    /// </summary>
    public class PageDocument : IDisposable
    {
        private readonly PageReport _report;
        private readonly Dictionary<string, object> _data = new Dictionary<string, object>();

        internal PageDocument(PageReport report)
        {
            _report = report;
        }

        public event LocateDataSourceEventHandler LocateDataSource;

        /// <summary>Raises LocateDataSource once per data set of the report and keeps the data each handler gives.</summary>
        internal void LocateData()
        {
            _data.Clear();
            foreach (var dataSet in _report.DataSets)
            {
                var args = new LocateDataSourceEventArgs(dataSet.Key, dataSet.Value);
                var handler = LocateDataSource;
                if (handler != null)
                {
                    handler(this, args);
                }

                _data[dataSet.Value] = args.Data;
            }
        }

        public void Render(IRenderingExtension renderingExtension, StreamProvider streams, NameValueCollection settings)
        {
            throw new NotSupportedException("Rendering reports is not part of the ActiveReports stand-in.");
        }

        public void Dispose()
        {
            _data.Clear();
        }
    }
}
