/*
 * Declares a generic screen view model contract over a NotifyEntity type T, holding a current T
 * and loading selected products for a given T.
 */
using System;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Product
{
    public interface IHasSelectedProdListManagerViewModel<T> : IScreenViewModel where T : NotifyEntity
    {
        T CurrentInfo { get; set; }

        /// <summary>
        /// refreshAction defaults to null, so callers may omit it.
        /// </summary>
        void GetHasSelectedProds(T info, Action refreshAction = null);
    }
}
