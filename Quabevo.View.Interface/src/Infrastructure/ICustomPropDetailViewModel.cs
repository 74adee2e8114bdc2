/*
 * Declares a detail view model contract that loads a CustomPropInfo together with a callback that
 * takes an object argument.
 */
using System;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Infrastructure
{
    public interface ICustomPropDetailViewModel : IDetailViewModel
    {
        void LoadModify(CustomPropInfo info, Action<object> action);
    }
}
