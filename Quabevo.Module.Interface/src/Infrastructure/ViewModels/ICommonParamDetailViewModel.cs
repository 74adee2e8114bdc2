using System;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Infrastructure.ParamsManagement;

namespace Quabevo.Module.Interface.Infrastructure.ViewModels
{
    /// <summary>
    /// 常用参数编辑。
    /// </summary>
    public interface ICommonParamDetailViewModel : IDetailViewModel
    {
        void LoadListNew<T>(Action<object> action, CommonParamType? selectedCommonParamType, bool isDisplayCommonParamType) where T : CommonParam;

        void LoadModify<T>(CommonParam info, Action<object> action) where T : CommonParam;
    }
}
