/*
 * Holds a report's rating, comments and logged-on user name, calling NotifyOfPropertyChange after
 * each store in those three setters.
 */
namespace Quabevo.Data.Entity.Report
{
    public class ReportEvaluation : NotifyEntity
    {
        public string Comments { get { return _comments; } set { _comments = value; NotifyOfPropertyChange(() => Comments); } }
        public double Score { get { return _score; } set { _score = value; NotifyOfPropertyChange(() => Score); } }
        public virtual string LogonUserName { get { return _logonUserName; } set { _logonUserName = value; NotifyOfPropertyChange(() => LogonUserName); } }
        /// <summary>
        /// Plain auto-property: setting CheckedNum raises no change notification.
        /// </summary>
        public virtual int CheckedNum { get; set; }

        public override void ResetObservableCollection()
        {
        }

        private string _comments;
        private string _logonUserName;
        private double _score;
    }
}
