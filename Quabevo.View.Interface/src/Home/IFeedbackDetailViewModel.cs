using System;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Home
{
    /// <summary>
    /// 意见反馈
    /// </summary>
    public interface IFeedbackDetailViewModel : IDetailViewModel
    {
        /// <summary>
        /// Opens a blank feedback form; the action is a callback that receives an object.
        /// </summary>
        void LoadNew(Action<object> action);
    }
}
