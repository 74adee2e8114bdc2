using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Shell.Interface.ViewModels
{
    /// <summary>
    /// 主界面ViewModel接口
    /// </summary>
    public interface IShellViewModel : IViewModel, ILoading
    {
        /// <summary>
        /// 模块界面列表
        /// </summary>
        IList<IScreenViewModel> ScreenViewModels { get; }

        /// <summary>
        /// 设置ScreenViewModel的容器
        /// </summary>
        /// <param name="screen"></param>
        void ShowScreenInMe(IScreenViewModel screen);

        /// <summary>
        /// 显示等待信息
        /// </summary>
        /// <param name="msg">信息</param>
        void Loading(string msg = null);

        /// <summary>
        /// 当为true时，才显示模糊效果。
        /// 作用：  解决点击商品条码出来的对话框后，背景变模糊时，商品信息界面的背景也变模糊
        /// </summary>
        bool IsShowBlur { get; set; }

        /// <summary>
        ///重启
        /// </summary>
        /// <param name="autoImportPath"></param>
        void ReStart(string autoImportPath = null);

        /// <summary>强制关闭</summary>
        void ForceClose();

        /// <summary>Loading导航功能是否已经完成</summary>
        void GuyWireCompleted();

        /// <summary>
        /// Loading信息
        /// </summary>
        string LoadingMsg { get; set; }

        /// <summary>
        /// 是否等待
        /// </summary>
        bool IsLoading { get; set; }

        /// <summary>
        /// Members below carry no documentation; their behaviour lives in the implementing shell.
        /// </summary>
        void OpenApp();
        void OnlineInquiryTool();
        string MessagesCount { get; set; }
        void baseMOpenPage(string url);
        /// <summary>
        /// The item currently shown in the shell, typed as object.
        /// </summary>
        object CurrentActiveItem { get; }
        object GetBView();
        /// <summary>
        /// Controls whether the shell's bottom area is shown.
        /// </summary>
        bool IsShowBottom { get; set; }

        /// <summary>
        /// 异常报告之后是否要关闭软件（服务器查库存状态信息也依赖于这个值）
        /// </summary>
        bool IsCloseForErrorReport { get; }

        /// <summary>
        /// 弹窗广告控件
        /// </summary>
        /// <param name="message"></param>
        void ShowMessageInPopUpPanel(string message);

        #region 推送消息功能
        /// <summary>
        /// 修改登录状态
        /// </summary>
        /// <param name="status"></param>
        void UpdateLoginStatus(string status);

        /// <summary>
        /// 修改登录状态
        /// </summary>
        /// <param name="strComStatus"></param>
        /// <param name="isCompanyInfoFull"></param>
        void UpdateLoginStatus(string strComStatus, bool isCompanyInfoFull);

        /// <summary>
        /// 初始化消息条数
        /// </summary>
        void InitMessagesCount();

        /// <summary>
        /// 刷新消息条数
        /// </summary>
        void ResetMessagesCount();
        #endregion

        /// <summary>
        /// Shell action exposed so other view models can trigger it without a reference to the
        /// concrete shell.
        /// </summary>
        void QQGroupOperation();

        /// <summary>
        /// Takes a supplier name, contact name and telephone number, all as plain strings.
        /// </summary>
        void ShowRecommend(string supplierName, string supplierContacterName, string supplierContacterTelNo);

        /// <summary>
        /// 商品/供应商选择等子界面，显示在壳的选择区域中
        /// </summary>
        IScreenViewModel ProdSelectChildViewModel { get; set; }

        void OpenSelectionContentControl();

        void CloseSelectionContentControl();

        /// <summary>
        /// 在首页打开消息中心的指定页签
        /// </summary>
        void OpenMessageCenterInHomeView(string tabName);

        void NotifyOfPropertyChange(string propertyName);
    }
}
