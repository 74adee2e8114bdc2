/*
 * Declares a read-only list view model over CoreCategoryCn items.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Infrastructure.ControlViewModels
{
    public interface ICoreCategorySelectionControlViewModel : IReadOnlyListManagerViewModel<CoreCategoryCn>
    {
        /// <summary>
        /// Takes a product name, a category code and a list of other category codes, plus a
        /// callback that receives a string, a long and an int.
        /// </summary>
        void InitCoreCategorySelectionsView(string prodName, long catCode, IList<long> sameCatCodes,
            Action<string, long, int> confirmCoreCategorySelections);
    }
}
