/*
 * Declares a screen view model contract holding a current ProdInfo, with a separate method that
 * takes a ProdInfo.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Product
{
    public interface IProdOfStoreRoomListManagerViewModel : IScreenViewModel
    {
        ProdInfo CurrentProdInfo { get; set; }

        void SetProd(ProdInfo prodInfo);
    }
}
