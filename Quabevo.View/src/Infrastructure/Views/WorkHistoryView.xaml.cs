/*
 * Shows a day-by-day count of bills added between two dates, read from a local SQLite database.
 * The constructor sets the range from the start of the current month up to now and loads it
 * straight away. After BegDate, EndDate or NeedEffective changes, ShowData must be called again,
 * because the setters only raise PropertyChanged and do not reload. ShowData calls the instance
 * GetData, which passes the three properties to BuildSql, runs the query through SqliteHelper and
 * takes the first table; the static GetData overload runs the same SQL for callers outside the
 * window.
 */
#region using

using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Infrastructure.Extensions;

#endregion using

namespace Quabevo.View.Infrastructure.Views
{
    /// <summary>
    /// 工作历史
    /// </summary>
    public partial class WorkHistoryView : Window, INotifyPropertyChanged
    {
        #region 私有变量

        /// <summary>
        /// Backing fields for the bound properties; each is set only through its property so every
        /// change is announced to bindings.
        /// </summary>
        private DateTime _begDate;
        private DateTime _endDate;
        private bool _needEffective;
        private DataView _workHistory;

        #endregion 私有变量

        public WorkHistoryView()
        {
            this.InitializeComponent();

            // The range starts at midnight on the first day of the current month and ends now;
            // BuildSql uses only the date part of each, so all of today is included.
            DateTime date = DateTime.Now;
            this.BegDate = new DateTime(date.Year, date.Month, 1);
            this.EndDate = DateTime.Now;
            // Loads once at construction; a later change to the range needs an explicit ShowData
            // call.
            this.ShowData();
        }

        #region 属性

        /// <summary>
        /// 开始日
        /// </summary>
        public DateTime BegDate
        {
            get { return _begDate; }
            set
            {
                _begDate = value;
                this.OnPropertyChanged("BegDate");
            }
        }

        /// <summary>
        /// 结束日
        /// </summary>
        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                this.OnPropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// 是否仅显示有效
        /// </summary>
        public Boolean NeedEffective
        {
            get { return _needEffective; }
            set
            {
                _needEffective = value;
                this.OnPropertyChanged("NeedEffective");
            }
        }

        /// <summary>
        /// 工作历史
        /// </summary>
        public System.Data.DataView WorkHistory
        {
            get { return _workHistory; }
            set
            {
                _workHistory = value;
                this.OnPropertyChanged("WorkHistory");
                // IsHaveInfos is derived from WorkHistory and has no setter, so its change notice
                // is raised here by hand.
                this.OnPropertyChanged("IsHaveInfos");
            }
        }

        /// <summary>
        /// 工作历史是否为空
        /// </summary>
        public bool IsHaveInfos
        {
            get
            {
                // True only when a view is loaded and holds no rows; a null view gives false.
                if (WorkHistory != null && WorkHistory.Count == 0)
                    return true;
                return false;
            }
        }

        #endregion 属性

        public void ShowData()
        {
            // Replacing the whole view, rather than editing its rows, is what makes the setter
            // raise notifications for bindings.
            this.WorkHistory = this.GetData().DefaultView;
        }

        /// <summary>
        /// 工作历史
        /// </summary>
        private DataTable GetData()
        {
            string querySql = BuildSql(BegDate, EndDate, NeedEffective);
            if (querySql.IsNullOrEmpty())
                return null;

            //开始显示数据
            DataSet tempDataSet = SqliteHelper.Query(querySql);
            // Only the first table of the result set is used; a result with no tables gives null.
            if (tempDataSet.Tables.Count > 0)
                return tempDataSet.Tables[0];
            return null;
        }

        /// <summary>
        /// 获取统计数据
        /// </summary>
        public static DataTable GetData(DateTime startDate, DateTime endDate)
        {
            // A reversed range returns null before any query runs; the instance GetData has no
            // such check and passes the dates straight through.
            if (startDate > endDate)
                return null;

            // Always turns on the total > 0 filter, whatever NeedEffective the window has.
            string querySql = BuildSql(startDate, endDate, true);
            if (querySql.IsNullOrEmpty())
                return null;

            //开始显示数据
            DataSet tempDataSet = SqliteHelper.Query(querySql);
            if (tempDataSet.Tables.Count > 0)
                return tempDataSet.Tables[0];
            return null;
        }

        private static string BuildSql(DateTime begDate, DateTime endDate, bool needEffective)
        {
            StringBuilder sql = new StringBuilder();
            // The outer select adds a BillNUM column equal to the sum of the ten per-type counts;
            // for a day with two contracts and one quote, CONTRACT is 2, QUOTE is 1 and BillNUM is
            // 3.
            sql.AppendLine("select BILLDATE,CONTRACT,PURCHASE_REQUISITION,INQUIRE,QUOTE,PURCHASE_ORDER,RECEIVER,RETURNED,ENTERWAREHOUSE,OUTWAREHOUSE, PAYMENTRECORD,");
            sql.AppendLine("(CONTRACT+PURCHASE_REQUISITION+INQUIRE+QUOTE+PURCHASE_ORDER+RECEIVER+RETURNED+ENTERWAREHOUSE+OUTWAREHOUSE+PAYMENTRECORD) BillNUM From");
            // The middle select groups the combined rows by day. It turns each BILLTYPE into its
            // own column by summing 1 for matching rows and 0 otherwise.
            sql.AppendLine("(select BILLDATE,sum(case when BILLTYPE='CONTRACT'  then 1 else 0 end) CONTRACT,sum(case when BILLTYPE='PURCHASE_REQUISITION'  then 1 else 0 end) PURCHASE_REQUISITION,\tsum(case when BILLTYPE='INQUIRE'  then 1 else 0 end) INQUIRE,\tsum(case when BILLTYPE='QUOTE'  then 1 else 0 end) QUOTE,\tsum(case when BILLTYPE='PURCHASE_ORDER'  then 1 else 0 end) PURCHASE_ORDER,\tsum(case when BILLTYPE='RECEIVER'  then 1 else 0 end) RECEIVER,\tsum(case when BILLTYPE='RETURNED'  then 1 else 0 end) RETURNED,\tsum(case when BILLTYPE='ENTERWAREHOUSE'  then 1 else 0 end) ENTERWAREHOUSE,\tsum(case when BILLTYPE='OUTWAREHOUSE'  then 1 else 0 end) OUTWAREHOUSE, sum(case when BILLTYPE='PAYMENTRECORD'  then 1 else 0 end) PAYMENTRECORD from (");
            // Each branch tags its rows with a fixed BILLTYPE and keeps rows whose AddedTime is on
            // or after midnight of the start date and before midnight after the end date, so the
            // end day is included whole. Dates are formatted as yyyy-MM-dd for SQLite's date().
            // Rows with a non-zero isDemo are left out, and a null isDemo counts as 0.
            sql.AppendLine(string.Format("select BILLNO,date(AddedTime) BILLDATE,'CONTRACT' BILLTYPE from  BILL_CONTRACT WHERE  AddedTime>=date('{0}') and AddedTime<date('{1}','+1 day')    and ifnull(isDemo,0)=0 union all", begDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd")));
            sql.AppendLine(string.Format("select BILLNO,date(AddedTime) BILLDATE,'PURCHASE_REQUISITION' BILLTYPE from BILL_PURCHASE_REQUISITION WHERE  AddedTime>=date('{0}') and AddedTime<date('{1}','+1 day')   and ifnull(isDemo,0)=0 union all", begDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd")));
            sql.AppendLine(string.Format("select BILLNO,date(AddedTime) BILLDATE,'INQUIRE' BILLTYPE from BILL_INQUIRE WHERE AddedTime>=date('{0}') and AddedTime<date('{1}','+1 day')   and ifnull(isDemo,0)=0 union all", begDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd")));
            sql.AppendLine(string.Format("select BILLNO,date(AddedTime) BILLDATE,'QUOTE' BILLTYPE from BILL_QUOTE WHERE  AddedTime>=date('{0}') and AddedTime<date('{1}','+1 day')   and ifnull(isDemo,0)=0 union all", begDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd")));
            sql.AppendLine(string.Format("select BILLNO,date(AddedTime) BILLDATE,'PURCHASE_ORDER' BILLTYPE from BILL_PURCHASE_ORDER WHERE  AddedTime>=date('{0}') and AddedTime<date('{1}','+1 day')   and ifnull(isDemo,0)=0 union all", begDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd")));
            sql.AppendLine(string.Format("select BILLNO,date(AddedTime) BILLDATE,'ENTERWAREHOUSE' BILLTYPE from BILL_ENTERWAREHOUSE WHERE  AddedTime>=date('{0}') and AddedTime<date('{1}','+1 day')   and ifnull(isDemo,0)=0 union all", begDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd")));
            sql.AppendLine(string.Format("select BILLNO,date(AddedTime) BILLDATE,'OUTWAREHOUSE' BILLTYPE from BILL_OUTWAREHOUSE WHERE  AddedTime>=date('{0}') and AddedTime<date('{1}','+1 day')   and ifnull(isDemo,0)=0 union all", begDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd")));
            // The last branch has no trailing union all because the closing parenthesis follows on
            // the next line.
            sql.AppendLine(string.Format("select BILLNO,date(AddedTime) BILLDATE,'PAYMENTRECORD' BILLTYPE from BILL_PAYMENTRECORD WHERE  AddedTime>=date('{0}') and AddedTime<date('{1}','+1 day')   and ifnull(isDemo,0)=0", begDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd")));
            sql.AppendLine(") a\tgroup by BILLDATE) a");
            // With the filter on, only days whose total of all counts is above zero are kept.
            if (needEffective)
                sql.AppendLine("where (CONTRACT+PURCHASE_REQUISITION+INQUIRE+QUOTE+PURCHASE_ORDER+RECEIVER+RETURNED+ENTERWAREHOUSE+OUTWAREHOUSE+PAYMENTRECORD) >0");
            // Rows come out in ascending day order.
            sql.AppendLine("order by BILLDATE asc");

            return sql.ToString();
        }

        #region 内部方法

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion 内部方法
    }
}
