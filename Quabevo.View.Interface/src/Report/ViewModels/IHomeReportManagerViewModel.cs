/*
 * Declares a screen view model contract for reports. It exposes a read-only custom property
 * response and a settable list of cloud ReportRecord items. It has methods to open, select and
 * download reports, check the network and refresh local reports.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Report;

namespace Quabevo.View.Interface.Report.ViewModels
{
    public interface IHomeReportManagerViewModel : IScreenViewModel
    {
        /// <summary>
        /// Has only a getter, so callers cannot replace the response through this contract.
        /// </summary>
        QuabevoCustomPropListResponse QuabevoCustomPropListResponse { get; }

        IList<ReportRecord> CloudCollections { get; set; }

        void OpenCurrentUndownloadedReport(ReportRecord report);

        void SetReportToSelected(ReportRecord report);

        void Download(object obj);

        /// <summary>
        /// afterAction receives a bool and defaults to null, so it can be omitted.
        /// </summary>
        void NetworkAvailable(Action<bool> afterAction = null);

        void RefreshLocalReport();
    }
}
