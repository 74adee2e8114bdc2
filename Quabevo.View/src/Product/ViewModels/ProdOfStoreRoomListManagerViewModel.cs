/*
 * Lists the store rooms that hold one product. SetProd stores the product and loads its list from
 * the server by UsingProdNo, and RetryLoadData repeats that load for the same product; nothing
 * loads until a product is set.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.View.Interface.Product;
using Caliburn.Micro;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.View.Product.ViewModels
{
    /// <summary>
    /// 产品所在库房列表
    /// </summary>
    class ProdOfStoreRoomListManagerViewModel : ListManagerViewModel<ProdOfStoreRoomInfo>, IProdOfStoreRoomListManagerViewModel
    {
        private ProdInfo _currentProdInfo;

        public ProdInfo CurrentProdInfo
        {
            get { return _currentProdInfo; }
            set
            {
                _currentProdInfo = value;
                NotifyOfPropertyChange(() => CurrentProdInfo);
            }
        }

        /// <summary>
        /// 重新加载数据
        /// </summary>
        public override void RetryLoadData()
        {
            RefreshCollectionView();
        }

        /// <summary>
        /// 设置产品
        /// </summary>
        /// <param name="prodInfo"></param>
        public void SetProd(ProdInfo prodInfo)
        {
            CurrentProdInfo = prodInfo;
            RefreshCollectionView();
        }

        private void RefreshCollectionView()
        {
            // Without a product the list is left unchanged.
            if (CurrentProdInfo == null)
                return;

            this.QuabevoRequest(() => QuabevoProductRequestInfo.GetProdInStoreRoom(CurrentProdInfo.UsingProdNo), 
                (x) => x.SaftyInvoke<QuabevoProdOfStoreRoomInfoResponse>((ar) =>
                {
                    // A null Infos becomes an empty list, so the view is cleared instead of
                    // keeping the previous product's rooms.
                    var list = new ObservableCollection<ProdOfStoreRoomInfo>(ar.Infos??new List<ProdOfStoreRoomInfo>());
                    InitInfoCollectionView(list);
                    // Notifies bindings that InfoCollectionView has been rebuilt from the new
                    // list.
                    NotifyOfPropertyChange(() => InfoCollectionView);
                }));
        }
    }
}
