namespace Quabevo.Core.ViewModelComponent.Interfaces {
    /// <summary>
    /// Conductor with AllActive mode and support activation of two items;
    /// First is a general ActiveItem.
    /// </summary>
    public interface IAllActiveScreenViewModel : IScreenViewModel {
        /// <summary>
        /// 活动项目
        /// </summary>
        IScreenViewModel ActiveItem1 { get; }
        /// <summary>
        /// 第二格活动项目
        /// </summary>
        IScreenViewModel ActiveItem2 { get; }
        /// <summary>
        /// Activates the main item; ActivateItem2 targets the second slot shown beside it.
        /// </summary>
        void ActivateItem1(IScreenViewModel item);
        void ActivateItem2(IScreenViewModel item);
    }
}
