using System;
using Quabevo.Core.ViewModelComponent.Special;

namespace Quabevo.View.Infrastructure.Specific
{
    /// <summary>
    /// Usage records of the cloud backup, queued for the behaviour sender under their own codes;
    /// the view models start each one off the UI thread through SoaInvokeHelper.TaskStart.
    /// </summary>
    public static class QuabevoLogInfoHelper
    {
        public static void Shell_UploadBackupStart()
        {
            Add("Shell_UploadBackupStart");
        }

        public static void Shell_UploadBackupError()
        {
            Add("Shell_UploadBackupError");
        }

        public static void Shell_UploadBackupCancel()
        {
            Add("Shell_UploadBackupCancel");
        }

        private static void Add(string code)
        {
            BehaviourLocusSender.CreateInstance().AddLog(new Tuple<DateTime, string>(DateTime.Now, code));
        }
    }
}
