/*
 * Declares the contract for loading and opening reports. Reports are identified by a ReportRecord,
 * a title string or a report key. The currently open data sheet can be passed as an optional
 * currentObj, and an optional WPF Window serves as the owning view.
 */
using System.Windows;
using Quabevo.Data.Entity.Report;

namespace Quabevo.View.Interface.Report.ViewModels
{
    /// <summary>
    /// LoadReport is overloaded: the ReportRecord form returns a bool, while the title-string form
    /// returns nothing.
    /// </summary>
    public interface IReportBuilder
    {
        /// <summary>
        /// currentObj:当前打开的数据单
        /// </summary>
        bool LoadReport(ReportRecord report, object currentObj = null);


        /// <summary>
        /// currentObj:当前打开的数据单
        /// </summary>
        void LoadReport(string reporttitle, object currentObj = null);

        /// <summary>
        /// currentObj:当前打开的数据单
        /// </summary>
        void OpenReport(object obj, Window selfView = null, object currentObj = null);


        /// <summary>
        /// currentObj:当前打开的数据单
        /// </summary>
        void OpenReportFromModule(Window selfView,string reportKey, object currentObj = null);
    }
}
