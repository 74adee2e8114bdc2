using System;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Module.Interface.Home.ViewModels
{
    /// <summary>
    /// 评价界面。
    /// </summary>
    public interface IEvaluationDetailViewModel : IDetailViewModel
    {
        void LoadNew<T>(Action<object> action) where T : EvaluationInfo;
    }
}
