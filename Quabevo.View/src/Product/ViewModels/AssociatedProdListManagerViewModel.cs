/*
 * Shows the products associated with one product and lets the user cancel an association.
 * RefreshCollectionView fetches the list for CurrentInfo's ProdNo and rebuilds the bound
 * collection. RemoveRelation sends a cancel request, then reloads through RefreshCollectionView
 * and runs the caller's refresh callback; both of these come from the shared base class.
 */
using System.Collections.ObjectModel;
using Quabevo.View.Interface.Product;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Data.Entity;

using Quabevo.Data .Entity .QuabevoRequestInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.View.Product.ViewModels
{
    internal class AssociatedProdListManagerViewModel : HasSelectedProdListManagerViewModel<ProdInfo,AssociatedProdInfo > , IAssociatedProdListManagerViewModel
    {
        protected override void RefreshCollectionView( )
        {
            // There is nothing to load until GetHasSelectedProds has set the owning product.
            if ( CurrentInfo == null )
                return;
            this.QuabevoRequest( () => QuabevoProductRequestInfo.GetAssociatedList( CurrentInfo.ProdNo ),
                         x => x.SaftyInvoke<QuabevoAssociatedProdInfoResponse>( ar =>
                         {
                             // The whole view is rebuilt from the response rather than patched,
                             // and the change is announced so that bindings pick up the new view
                             // object.
                             InitInfoCollectionView( new ObservableCollection<AssociatedProdInfo>( ar.Infos ) );
                             NotifyOfPropertyChange( () => InfoCollectionView );
                         } ) );
        }
        
        protected override QuabevoResponseInfoBase AddHasSelectedProdWithResponse( System.Collections.Generic.IList<string> prodNos )
        {
            return null;
        }
        
        [AuthorityAttribute( Module = ModuleAuthority.ProductManagement )]
         public override void RemoveRelation( ProdInfo prodToRemove )
        {
            // The cancel request needs the type flag and the customer and supplier numbers, which
            // only an associated product carries, so any other ProdInfo is ignored without a
            // request.
            var info = prodToRemove as AssociatedProdInfo;
            if ( info == null )
                return;
            this.QuabevoRequest( () => QuabevoProductRequestInfo.CancelAssociatedSupplierProdToProd( CurrentInfo.ProdNo , info.ProdNo , info .AssociatedTypeFlag , info .CustomerNo , info .SupplierNo ),
                        _ =>
                        {
                            RefreshCollectionView();
                            if (_refreshAction != null )
                            {
                                _refreshAction.Invoke();
                            }
                        } );
        }
    }
}
