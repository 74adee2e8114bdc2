/*
 * Shows the cloud backup under a fixed title, skips the login check and the overwrite
 * confirmation, and lets the parent's cancel-confirmation path close this view outright.
 */
using Quabevo.View.Interface.Infrastructure.DataBackupAndRecover;

namespace Quabevo.View.Infrastructure.ViewModels.DataBackupAndRecover
{
    /// <summary>
    /// 备份数据到云端的简易APP版
    /// </summary>
    public class UpLoadLocalDataSimpleViewModel : UpLoadLocalDataViewModel, IUpLoadLocalDataSimpleViewModel
    {
        public override string DisplayName
        {
            get { return "提示信息"; }
            set
            {
                // The value reaches the base property, but the getter above keeps returning the
                // fixed text.
                base.DisplayName = value;
            }
        }
        /// <summary>
        /// 注明:不进行登录判断
        /// </summary>
        /// <returns></returns>
        protected override bool IsLoginFailed()
        {
            return false;
        }

        /// <summary>
        /// 不提醒是否取消数据的上传
        /// </summary>
        /// <returns></returns>
        protected override bool IsCancelUpload()
        {
            return false;
        }

        protected override void ForceCloseParentWindow()
        {

            // Setting ForceClose first makes CanClose pass the close straight through, even while
            // the child progress window is maximized.
            ForceClose = true;

            TryClose();
        }
    }
}
