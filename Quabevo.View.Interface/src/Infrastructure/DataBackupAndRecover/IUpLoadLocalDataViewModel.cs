/*
 * Declares a detail view model contract that holds a settable QuabevoBackupInfo and reports on
 * cloud backup info and service availability.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity.QuabevoInfo;

namespace Quabevo.View.Interface.Infrastructure.DataBackupAndRecover
{
    public interface IUpLoadLocalDataViewModel : IDetailViewModel
    {
        QuabevoBackupInfo CurrentQuabevoBackupInfo { get; set; }

        bool GetCloudBackupInfo();

        /// <summary>
        /// A null result is a distinct outcome from true or false.
        /// </summary>
        bool? IsServiceAvailable();

    }
}
