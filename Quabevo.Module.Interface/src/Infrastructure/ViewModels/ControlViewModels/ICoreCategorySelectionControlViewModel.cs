using System;
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Interface.Infrastructure.ViewModels.ControlViewModels
{
    /// <summary>
    /// 核心品类选择。
    /// </summary>
    public interface ICoreCategorySelectionControlViewModel : IReadOnlyListManagerViewModel<CoreCategoryCn>
    {
        void InitCoreCategorySelectionsView(string prodName, long catCode, IList<long> sameCatCodes, Action<string, long, int> confirmCoreCategorySelections);
    }
}
