using System;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Infrastructure.CustomProperty;

namespace Quabevo.Module.Interface.Infrastructure.ViewModels
{
    /// <summary>
    /// 自定义属性编辑。
    /// </summary>
    public interface ICustomPropDetailViewModel : IDetailViewModel
    {
        void LoadModify<T>(CustomPropInfo info, Action<object> action) where T : CustomPropInfo;
    }
}
