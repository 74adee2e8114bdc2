/*
 * Declares a detail view model contract that accepts a QuabevoBackupInfo and reports whether cloud
 * backup info was obtained and whether the service is available.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity.QuabevoInfo;

namespace Quabevo.View.Interface.Infrastructure.DataBackupAndRecover
{
    public interface  IDownLoadCloudDataViewModel : IDetailViewModel
    {
        void SetCloudBackupInfo(QuabevoBackupInfo quabevoBackupInfo);

        bool GetCloudBackupInfo();

        /// <summary>
        /// The nullable bool gives a third outcome, null, besides true and false.
        /// </summary>
        bool? IsServiceAvailable();
    }
}
