/*
 * Adds InitRead and LoadRelativeEntity, which takes an optional request-completed callback, to the
 * detail contract.
 */
namespace Quabevo.Core.ViewModelComponent.Interfaces
{
    using System;

    public interface IReadDetailViewModel : IDetailViewModel
    {
        void InitRead(object obj);

        void LoadRelativeEntity(object obj,Action requestCompleted=null);
    }
}
