/*
 * Screen contract for finding suppliers of a product, where the caller injects the supplier loader
 * and refresh delegates.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Supplier
{
    public interface IAvailableSupplierListManagerViewModel : IScreenViewModel
    {
        ProdInfo CurrentProdInfo { get; set; }
        Func<IList<SupplierInfo>> LoadSuppliersOnMicAction { get; set; }
        /// <summary>
        /// Takes the product to look up and a refresh callback supplied by the caller.
        /// </summary>
        void GetAvailableSuppliers(ProdInfo prodInfo, Action refreshAction);
        Action ReloadChildView { get; set; }
    }
}
