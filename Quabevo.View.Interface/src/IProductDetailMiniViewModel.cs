namespace Quabevo.View.Interface
{
    // 产品库-mini
    public interface IProductDetailMiniViewModel : IProductDetailViewModel
    {
        /// <summary>
        /// 弹框：界面否保持打开状态
        /// </summary>
        bool ScreenContinueNew { get; set; }

        /// <summary>
        /// 弹框：是否显示继续新增
        /// </summary>
        bool IsShowContinueNew { get; set; }

        /// <summary>
        /// 弹框：是否显示图片和附件
        /// </summary>
        void SetIsPicAndAttachVisible(bool isVisible);
    }
}
