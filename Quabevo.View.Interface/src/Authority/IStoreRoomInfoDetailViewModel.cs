/*
 * Store-room detail contract that adds SetName to supply the room name.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Authority
{
    /// <summary>
    /// 库房信息详情
    /// </summary>
    public interface IStoreRoomInfoDetailViewModel : IDetailViewModel
    {
        void SetName(string name);
    }
}
