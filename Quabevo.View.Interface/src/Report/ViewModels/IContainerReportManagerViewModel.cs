/*
 * Declares a container manager contract that also implements ILoading. It can hide the report view
 * in a child, react to a filter selection change, and carry two settable flags.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Report.ViewModels
{
    public interface IContainerReportManagerViewModel : IContainerManagerViewModel, ILoading
    {
        void HideReportViewInChild(bool isHidden);

        /// <summary>
        /// obj defaults to null, so callers may invoke it without a selected item.
        /// </summary>
        void FilterSelectedItemChanged(object obj = null);

        /// <summary>
        /// A plain settable bool whose meaning this contract doesn't define.
        /// </summary>
        bool ReportCloudOrLocalContainer { get; set; }

        /// <summary>
        /// 是否是从首页打开的报表详细界面
        /// </summary>
        bool DetailViewFromHome { get; set; }

    }
}
