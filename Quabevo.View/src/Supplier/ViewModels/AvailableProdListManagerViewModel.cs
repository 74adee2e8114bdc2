/*
 * Shows and edits the list of products a supplier has available, with every read and write sent as
 * a Quabevo request. GetAvailableProds stores the supplier and a caller callback, then loads the
 * list; RemoveRelation, AddRelations and the bulk paths each send their change and, once it
 * completes, reload the list and run that callback. AddNew and AddNew1 open a product
 * multi-selection view in the supplier container and wire its selection callbacks to those add and
 * remove requests. GetAvailableProds must run first, since the later calls read the supplier
 * number and invoke the stored callback.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Product;

namespace Quabevo.View.Supplier.ViewModels
{
    internal class AvailableProdListManagerViewModel : ListManagerViewModel<ProdInfo>, IAvailableProdListManagerViewModel
    {
        #region Fields

        private SupplierInfo _currentSupplierInfo;

        /// <summary>
        /// Caller callback run after each completed add or delete. It is set only by
        /// GetAvailableProds, and the completion handlers invoke it without a null check, so they
        /// throw if it was never set.
        /// </summary>
        private Action _refreshAction;
        #endregion

        #region Properties
        public SupplierInfo CurrentSupplierInfo
        {
            get { return this._currentSupplierInfo; }
            set
            {
                // Setting the supplier alone does not reload the list; GetAvailableProds calls
                // RefreshCollectionView after setting it.
                this._currentSupplierInfo = value;
                this.NotifyOfPropertyChange(() => this.CurrentSupplierInfo);
            }
        }
        #endregion

        #region Implemented IAvailableProdListManagerViewModel Method
        /// <Description>
        /// <para> Retry Load Data </para>
        /// </Description>
        public override void RetryLoadData()
        {
            // Retrying reloads the current supplier's list; with no supplier set it does nothing.
            this.RefreshCollectionView();
        }
        /// <Description>
        /// <para> Get Available Prod </para>
        /// </Description>
        public void GetAvailableProds(SupplierInfo supplierInfo, Action refreshAction)
        {
            // The supplier is stored before the refresh because RefreshCollectionView reads
            // CurrentSupplierInfo and returns early while it is null.
            this.CurrentSupplierInfo = supplierInfo;
            this._refreshAction = refreshAction;
            this.RefreshCollectionView();
        }
        #endregion

        #region Other Method
        /// <Description>
        /// <para> Refresh InfoSourceCollectionView </para>
        /// </Description>
        private void RefreshCollectionView()
        {
            // No supplier means no request, so the collection view keeps whatever it showed
            // before.
            if (this.CurrentSupplierInfo == null)
            {
                return;
            }
            this.QuabevoRequest(() => QuabevoSupplierRequestInfo.GetAvailableProdList(this.CurrentSupplierInfo.SupplierNo), data =>
            {
                data.SaftyInvoke<QuabevoSupplierAvailableProdResponse>(x =>
                {
                    // Each load builds a new collection from the response, rather than merging
                    // into the old one, and rebuilds the view around it. The view-property notice
                    // makes bindings pick up the replaced view.
                    var infos = new ObservableCollection<ProdInfo>(x.Infos);
                    this.InitInfoCollectionView(infos);
                    this.NotifyOfPropertyChange(() => this.InfoCollectionView);
                });
            });
        }
        /// <summary>
        /// Add relations
        /// </summary>
        private void AddRelations(ProdInfo prodInfo)
        {
            // Uses CurrentSupplierInfo without a null check, so a supplier must have been set.
            // Completion reloads the list from the server instead of editing the local copy.
            this.QuabevoRequest(() => QuabevoSupplierRequestInfo.AddAvailableProd(this.CurrentSupplierInfo.SupplierNo, prodInfo.ProdNo), date =>
            {
                this.RefreshCollectionView();
                this._refreshAction.Invoke();
            });
        }
        /// <summary>
        /// Remove relation
        /// </summary>
        [Authority(Module = ModuleAuthority.Product)]
        public void RemoveRelation(ProdInfo prodToRemove)
        {
            // Mirrors AddRelations: one delete request, then a server reload and the caller
            // callback.
            this.QuabevoRequest(() => QuabevoSupplierRequestInfo.DeleteAvailableProd(this.CurrentSupplierInfo.SupplierNo, prodToRemove.ProdNo), date =>
            {
                this.RefreshCollectionView();
                this._refreshAction.Invoke();
            });
        }
        #endregion

        #region Admin Method
        /// <summary>
        /// Add new availableProd
        /// </summary>
        [Authority(Module = ModuleAuthority.Product)]
        public void AddNew()
        {
            var view = ClassFactory.GetInstance<IProductMultiSelectionListManagerViewModel>();
            // The same view model instance comes from ClassFactory each time, and every call to
            // AddNew assigns its callbacks again.
            view.DisplayName = GetLanguageValue("PleaseSelectProd");

            ((IProductSelectionViewListManagerViewModel)view).IsShowOperation = true;
            ((IProductSelectionViewListManagerViewModel)view).PageChanged = infos =>
            {
                // Marks as selected each product on the newly shown page that the supplier already
                // has. For example, with P1 and P2 in the list and a page of P2 and P3, only P2 is
                // checked and IsAllSelected becomes false.
                var checkedList = this.InfoCollectionView.SourceCollection.Cast<ProdInfo>().ToList();
                foreach (var info in infos)
                {
                    if (checkedList.Any(x => x.ProdNo == info.ProdNo))
                    {
                        info.IsSelected = true;
                    }
                }
                this.IsAllSelected = infos.All(x => x.IsSelected);
            };
            ((IProductSelectionViewListManagerViewModel)view).SelectedAction = (info, checkedInfos) =>
            {
                if (info == null)
                {
                    return;
                }
                var source = this.InfoCollectionView.SourceCollection.Cast<ProdInfo>().ToList();
                // Only a product that is checked and not yet in the list is added. Any other case,
                // an unchecked product or a checked one already listed, goes to RemoveRelation.
                if (info.IsSelected && source.All(x => x.ProdNo != info.ProdNo))
                {
                    this.AddRelations(info);
                }
                else
                {
                    this.RemoveRelation(info);
                }
            };
            ((IProductSelectionViewListManagerViewModel)view).AllSelectedAction = (prodinfos, isAdd) =>
            {
                if (prodinfos == null || !prodinfos.Any())
                {
                    return;
                }
                var infos = prodinfos;
                if (isAdd)
                {
                    // 只添加不在已选列表中的Info
                    this.QuabevoRequest(() =>
                    {
                        // All adds run in a single request body, one AddAvailableProd call per
                        // product missing from the list. The response passed on is only the one
                        // from the last call made, or null if every product was already listed.
                        var source = this.InfoCollectionView.SourceCollection.Cast<ProdInfo>().ToList();
                        QuabevoResponseInfoBase lastResponse = null;
                        foreach (var info in infos)
                        {
                            if (source.All(x => x.ProdNo != info.ProdNo))
                            {
                                lastResponse = QuabevoSupplierRequestInfo.AddAvailableProd(this.CurrentSupplierInfo.SupplierNo, info.ProdNo);
                            }
                        }
                        return lastResponse;
                    }, data =>
                    {
                        this.RefreshCollectionView();
                        this._refreshAction.Invoke();
                    });
                }
                else
                {
                    var selectedNos = infos.Select(x => x.ProdNo).ToList();
                    // Narrows the products to those in this view model's own Infos with a matching
                    // ProdNo, so the delete loop below only sees listed products.
                    infos = this.Infos.Where(x => selectedNos.Contains(x.ProdNo)).ToList();
                    this.QuabevoRequest(() =>
                    {
                        var source = this.InfoCollectionView.SourceCollection.Cast<ProdInfo>().ToList();
                        QuabevoResponseInfoBase lastResponse = null;
                        foreach (var info in infos)
                        {
                            if (source.Any(x => x.ProdNo == info.ProdNo))
                            {
                                lastResponse = QuabevoSupplierRequestInfo.DeleteAvailableProd(this.CurrentSupplierInfo.SupplierNo, info.ProdNo);
                            }
                        }
                        return lastResponse;
                    }, data =>
                    {
                        this.RefreshCollectionView();
                        this._refreshAction.Invoke();
                    });
                }
            };
            ((IProductSelectionViewListManagerViewModel)view).InitDefaultSelectStates(this.Infos.Select(c => c.ProdNo).ToList());
            // The selection view is activated in the supplier container and the selection panel is
            // then opened, in that order.
            ClassFactory.GetInstance<IContainerSupplierManagerViewModel>().ActivateItem2(view);
            ClassFactory.GetInstance<IContainerSupplierManagerViewModel>().OpenSelectionContentControl();
        }
        /// <summary>
        /// Add new productCategory
        /// </summary>
        public void AddNew1()
        {
            // Starts the selection view with an empty product source and a filter that accepts
            // every item.
            var prodInfos = new ObservableCollection<ProdInfo>();
            var view = ClassFactory.GetInstance<IProductMultiSelectionListManagerViewModel>();
            view.DisplayName = GetLanguageValue("PleaseSelectProd");

            ((IProductSelectionViewListManagerViewModel)view).InitInfoCollectionView(() => prodInfos, s => true, y =>
            {
                var selectedProdInfo = (ProdInfo)y;
                if (selectedProdInfo == null)
                {
                    return;
                }

                // When a product is picked, its display fields are copied into the matching entry
                // of Infos, matched by ProdNo. A pick with no match changes nothing.
                var prodInfo = this.Infos.FirstOrDefault(prod => prod.ProdNo == selectedProdInfo.ProdNo);
                if (prodInfo != null)
                {
                    prodInfo.ProdName = selectedProdInfo.ProdName;
                    prodInfo.DescItem = selectedProdInfo.DescItem;
                    prodInfo.ProdCustomNo = selectedProdInfo.ProdCustomNo;
                    prodInfo.Unit = selectedProdInfo.Unit;
                    prodInfo.ProBarcode = selectedProdInfo.ProBarcode;
                    prodInfo.NowQuantity = selectedProdInfo.NowQuantity;
                }
            });

            ((IProductSelectionViewListManagerViewModel)view).AllSelectedAction = (prodinfos, isAdd) =>
            {
                if (prodinfos == null || !prodinfos.Any())
                {
                    return;
                }
                var infos = prodinfos;
                if (isAdd)
                {
                    // Only products not yet in Infos are added. Each one is appended locally and
                    // sent as its own AddRelations request, so three new products make three
                    // requests and three reloads.
                    foreach (var selectedProdInfo in infos
                        .Where(selectedProdInfo => !this.Infos.Any(x => x.ProdNo == selectedProdInfo.ProdNo)))
                    {
                        this.Infos.Add(selectedProdInfo);

                        this.AddRelations(selectedProdInfo);
                    }
                    // The view is rebuilt from the local Infos at once, without waiting for the
                    // add requests to finish.
                    this.InitInfoCollectionView(this.Infos);
                }
                else
                {
                    var selectedNos = infos.Select(x => x.ProdNo).ToList();
                    var deleteProdInfos = this.Infos.Where(x => selectedNos.Contains(x.ProdNo)).ToList();
                    foreach (var deleteProdInfo in deleteProdInfos)
                    {
                        // One RemoveRelation request per product in Infos whose ProdNo was among
                        // the unchecked products.
                        this.RemoveRelation(deleteProdInfo);
                    }
                }
            };

            ((IProductSelectionViewListManagerViewModel)view).SelectedAction = (prodinfo, checkedInfos) =>
            {
                // A checked product is appended to Infos and sent as an add; an unchecked one is
                // sent as a delete.
                if (prodinfo.IsSelected)
                {
                    this.Infos.Add(prodinfo);

                    this.AddRelations(prodinfo);
                }
                else
                {
                    this.RemoveRelation(prodinfo);
                }
            };

            ClassFactory.GetInstance<IContainerSupplierManagerViewModel>().ActivateItem2(view);
            ClassFactory.GetInstance<IContainerSupplierManagerViewModel>().OpenSelectionContentControl();
        }
        #endregion
    }
}
