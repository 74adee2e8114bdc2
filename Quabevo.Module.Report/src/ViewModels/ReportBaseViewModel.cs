using System.Collections.Generic;
using System.Linq;
using Quabevo.Domain.Modules.Report;
using Caliburn.Micro;

namespace Quabevo.Module.Report.ViewModels
{
    /// <summary>
    /// レポート作成時の基礎クラス
    /// </summary>
    public class ReportBaseViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Reports the tab works on; the fields below have only getters here.
        /// </summary>
        public string TabTitle { get; set; }

        private ReportRecord _current;
        public ReportRecord Current
        {
            get { return _current; }
        }

        private IList<ReportRecord> _collapsedReports;
        public IList<ReportRecord> CollapsedReports
        {
            get { return _collapsedReports; }
        }

        /// <summary>
        /// 折りたたみ ボタンは表示するか
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is collapse button visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsCollapseButtonVisible
        {
            // Shown only with 16 or more collapsed records; a null list also hides it.
            get { return CollapsedReports != null && CollapsedReports.Count > 15; }
        }

        private bool _isCollapsed;
        public bool IsCollapsed
        {
            get { return _isCollapsed; }
        }

        /// <summary>
        /// If All Reports are downloaded
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is download completed; otherwise, <c>false</c>.
        /// </value>
        public bool IsAllDownloaded
        {
            // Needs a non-null CollapsedReports, or All throws; an empty list counts as all
            // downloaded.
            get { return CollapsedReports.All(x => x.IsDownloaded); }
        }
    }
}
