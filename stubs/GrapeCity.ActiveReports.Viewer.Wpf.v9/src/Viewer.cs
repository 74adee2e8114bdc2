// Stand-in for the ActiveReports 9 WPF viewer (GrapeCity.ActiveReports.Viewer.Wpf.Viewer): loads a document (which asks for its data) and reports completion; draws no pages.
using System;
using System.Windows.Controls;
using GrapeCity.ActiveReports.Document;

namespace GrapeCity.ActiveReports.Viewer.Wpf
{
    public class Viewer : Control, IDisposable
    {
        private PageDocument _document;

        public Viewer()
        {
            Sidebar = new SidebarViewModel();
        }

        public event EventHandler LoadCompleted;

        public SidebarViewModel Sidebar { get; private set; }

        /// <summary>Shows the document: its data sets are located, then LoadCompleted is raised.</summary>
        public void LoadDocument(PageDocument document)
        {
            _document = document;
            document.LocateData();
            var handler = LoadCompleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            _document = null;
        }
    }

    /// <summary>The viewer's side panel (thumbnails, search); only its visibility is kept.</summary>
    public class SidebarViewModel
    {
        public bool IsVisible { get; private set; } = true;

        public void ToggleVisibility()
        {
            IsVisible = !IsVisible;
        }
    }
}
