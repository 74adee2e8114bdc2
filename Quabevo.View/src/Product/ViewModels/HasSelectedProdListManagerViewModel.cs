/*
 * Base view model for a list of products linked to one owner entity of type T; subclasses supply
 * how the list is loaded and how links are added or removed. A caller sets the owner with
 * GetHasSelectedProds, which then loads the list through RefreshCollectionView. Every add or
 * remove request is followed by a reload and by the caller's optional refresh callback. AddNew
 * opens a multi-selection product picker; its checkbox, select-all and paging events are matched
 * against the loaded list by UsingProdNo to decide what to add or remove.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Product;
using Quabevo.Core.Container;

namespace Quabevo.View.Product.ViewModels
{
    internal class HasSelectedProdListManagerViewModel<T,TProd>:
        ListManagerViewModel<TProd>,IHasSelectedProdListManagerViewModel<T>
        where T : NotifyEntity
        where TProd : ProdInfo
    {
        /// <summary>
        /// Optional callback from GetHasSelectedProds, run after each add or remove reload so the
        /// caller can refresh its own view; when it is null, nothing extra runs.
        /// </summary>
        protected Action _refreshAction;

        /// <summary>
        /// Owner whose linked products are listed; subclasses skip loading while it is null.
        /// </summary>
        public T CurrentInfo { get; set; }

        public override void RetryLoadData( )
        {
            RefreshCollectionView();
        }

        public void GetHasSelectedProds( T info ,Action refreshAction = null )
        {
            // Both fields are set before loading because the subclass refresh reads CurrentInfo,
            // and the later add and remove callbacks read the refresh action.
            CurrentInfo = info;
            _refreshAction = refreshAction;
            RefreshCollectionView();
        }

        protected virtual void RefreshCollectionView( )
        {
         
        }

        /// <summary>
        /// Hooks that build the remove and add requests for a set of UsingProdNo values; the base
        /// versions return null.
        /// </summary>
        protected virtual QuabevoResponseInfoBase DeleteHasSelectedProdWithResponse( IList<string> prodNos )
        {
            return null;
        }
        
        protected virtual QuabevoResponseInfoBase AddHasSelectedProdWithResponse( IList<string> prodNos )
        {
            return null;
        }

        private void AddRelations( ProdInfo prodInfo )
        {
            // A single checked product is sent as a one-item list, so subclasses only have to
            // handle the list form.
            this.QuabevoRequest(() => AddHasSelectedProdWithResponse( new List<string> { prodInfo.UsingProdNo } ), _ =>
            {
                RefreshCollectionView();

                if ( _refreshAction != null )
                {
                    _refreshAction.Invoke();
                }
            } );
        }

        public virtual void RemoveRelation( ProdInfo prodToRemove )
        {
            this.QuabevoRequest(() => DeleteHasSelectedProdWithResponse( new List<string> { prodToRemove.UsingProdNo } ), _ =>
            {
                RefreshCollectionView();
                if ( _refreshAction != null )
                {
                    _refreshAction.Invoke();
                }
            } );
        }

        public virtual void AddNew( )
        {
            var viewModel = ClassFactory.GetInstance<IProductMultiSelectionListManagerViewModel>();
            viewModel.DisplayName = GetLanguageValue( "PleaseSelectProd" );
            viewModel.IsShowOperation = true;
            
            viewModel.PageChanged = OnPageChanged;
            // A checked product whose UsingProdNo is not yet listed is added; every other change
            // goes through RemoveRelation, which subclasses may override.
            viewModel.SelectedAction = ( info, checkedInfos ) =>
            {
                if ( info == null )
                    return;

                var infos = InfoCollectionView.SourceCollection.Cast<ProdInfo>().ToList();
                if (info.IsSelected && infos.All( x => x.UsingProdNo != info.UsingProdNo ))
                {
                    AddRelations( info );
                }
                else
                {
                    RemoveRelation( info );
                }
                
            };

            viewModel.AllSelectedAction = ( prodinfos, isAdd ) =>
            {
                if ( prodinfos == null || !prodinfos.Any() )
                    return;

                if ( isAdd )
                {
                    // The filtering runs inside the request function, so it compares against the
                    // list as it stands when the request runs. For example, with A and B listed,
                    // picking A, C and D sends C and D. If every picked item is already listed, an
                    // empty list is still passed on.
                    this.QuabevoRequest( () =>
                                      {
                                          var infos = InfoCollectionView.SourceCollection.Cast<ProdInfo>().ToList();
                                          var nos = new List<string>();
                                          foreach ( var info in prodinfos )
                                          {
                                              if ( infos.All( x => x.UsingProdNo != info.UsingProdNo ) )
                                              {
                                                  nos.Add( info.UsingProdNo );
                                              }
                                          }
                                          return AddHasSelectedProdWithResponse( nos );
                                      },
                                      _ =>
                                      {
                                          RefreshCollectionView();

                                          if ( _refreshAction != null )
                                          {
                                              _refreshAction.Invoke();
                                          }
                                      } );
                }
                else
                {
                    // This mirrors the add branch: only picked products that are already listed
                    // are sent, so picking A, C and D against listed A and B removes just A.
                    this.QuabevoRequest( () =>
                                      {
                                          var infos = InfoCollectionView.SourceCollection.Cast<ProdInfo>().ToList();
                                          var nos = new List<string>();
                                          foreach ( var info in prodinfos )
                                          {
                                              if ( infos.Any( x => x.UsingProdNo == info.UsingProdNo ) )
                                              {
                                                  nos.Add( info.UsingProdNo );
                                              }
                                          }
                                          return DeleteHasSelectedProdWithResponse( nos );
                                      },
                                      _ =>
                                      {
                                          RefreshCollectionView();
                                          if ( _refreshAction != null )
                                          {
                                              _refreshAction.Invoke();
                                          }
                                      } );
                }
            };
            ShowViewModel( viewModel );
        }
        
        /// <summary>
        /// Hook for presenting the picker; the base presents nothing, so a subclass must override
        /// it for AddNew to show anything.
        /// </summary>
        protected virtual void ShowViewModel( IProductMultiSelectionListManagerViewModel viewModel )
        {
        }

        /// <summary>
        /// Runs when the picker shows a new page. Products already linked are marked selected, but
        /// no item is cleared here. The select-all flag is then true only if every item on the page
        /// is selected: a page of A and C with only A listed gives false, and an empty page gives
        /// true.
        /// </summary>
        private void OnPageChanged( IList<ProdInfo> infos )
        {
            var prodInfos = InfoCollectionView.SourceCollection.Cast<ProdInfo>().ToList();
            foreach ( var info in infos )
            {
                var tmpInfo = info;
                if ( prodInfos.Any( x => x.UsingProdNo == tmpInfo.UsingProdNo ) )
                {
                    info.IsSelected = true;
                }
            }
            base.IsAllSelected = infos.All( x => x.IsSelected );
        }
    }
}
