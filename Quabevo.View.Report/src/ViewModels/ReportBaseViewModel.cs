/*
 * Holds the state behind one report tab: its title, the selected record, and a list of collapsed
 * reports from which two display flags are derived. Replacing CollapsedReports also raises change
 * notifications for IsCollapseButtonVisible and IsAllDownloaded, because both read that list and
 * bindings would otherwise show stale values.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.Report;
using Caliburn.Micro;

namespace Quabevo.View.Report.ViewModels
{
    public class ReportBaseViewModel : PropertyChangedBase
    {
        public string TabTitle { get; set; }
        private ReportRecord _current;
        public ReportRecord Current
        {
            get { return _current; }
            set
            {
                _current = value;
                NotifyOfPropertyChange(() => Current);
            }
        }
        private IList<ReportRecord> _collapsedReports;
        public IList<ReportRecord> CollapsedReports
        {
            get { return _collapsedReports; }
            set
            {
                _collapsedReports = value;
                NotifyOfPropertyChange(() => CollapsedReports);
                NotifyOfPropertyChange(() => IsCollapseButtonVisible);
                NotifyOfPropertyChange(() => IsAllDownloaded);
            }
        }
        public bool IsCollapseButtonVisible
        {
            get
            {
                // A null list gives false, and so does a list of exactly 15; the button appears
                // only from 16 entries up.
                return CollapsedReports != null && CollapsedReports.Count > 15;
            }
        }
        private bool _isCollapsed = false;
        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set
            {
                _isCollapsed = value;
                NotifyOfPropertyChange(() => IsCollapsed);
            }
        }
        public bool IsAllDownloaded
        {
            get
            {
                // Expects CollapsedReports to be set; an empty list yields true, since All holds
                // when there is nothing to check.
                return CollapsedReports.All(x => x.IsDownloaded);
            }
        }
    }
}
