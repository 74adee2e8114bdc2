/*
 * Declares a list manager view model contract with a selectable parameter type and a settable
 * callback.
 */
using System;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Infrastructure
{
    public interface ICommonParamListManagerViewModel : IListManagerViewModel
    {
        /// <summary>
        /// Being nullable, this can hold no CommonParamType at all.
        /// </summary>
        CommonParamType? SelectedCommonParamType { get; set; }

        Action UpdateModuleListAction { get; set; }
    }
}
