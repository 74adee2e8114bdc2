/*
 * Lists the products shared with one customer and lets the user share or unshare products through
 * the base class's picker. RefreshCollectionView loads the list by CustomerNo. The add and remove
 * hooks send the picked product numbers together with that single customer. ShowViewModel
 * pre-checks the already shared products before opening the picker in the container supplier
 * manager.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Quabevo.View.Interface.Product;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.View.Interface;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Core.Container;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.View.Product.ViewModels
{
    internal class SharedProdListManagerViewModel : HasSelectedProdListManagerViewModel<CustomerInfo ,SharedProdInfo > , ISharedProdListManagerViewModel
    {
        protected override void RefreshCollectionView( )
        {
            // No customer has been set yet, so there is nothing to load.
            if ( CurrentInfo == null )
                return;
            this.QuabevoRequest( () => QuabevoCustomerRequestInfo.GetSharedProdList( CurrentInfo.CustomerNo ),
                         x => x.SaftyInvoke <QuabevoCustomerSharedProdResponse >( ar =>
                         {
                             // A missing Infos list is treated as empty, so the view is still
                             // rebuilt and cleared instead of keeping stale rows.
                             InitInfoCollectionView( new ObservableCollection<SharedProdInfo>( ar .Infos ?? new List <SharedProdInfo > () ) );
                             NotifyOfPropertyChange( () => InfoCollectionView );
                         } ) );
        }

        protected override QuabevoResponseInfoBase DeleteHasSelectedProdWithResponse( IList<string> prodNos )
        {
            // The request takes a list of products and a list of customers; here the customer list
            // holds only CurrentInfo.
            return QuabevoProductRequestInfo.CancelSharedToCustomer( prodNos , new List<string> { CurrentInfo .CustomerNo } );
        }
        
        protected override QuabevoResponseInfoBase AddHasSelectedProdWithResponse( IList<string> prodNos )
        {
           return QuabevoProductRequestInfo .SharedToCustomer ( prodNos , new List <string >{ CurrentInfo .CustomerNo } );
        }
        
        /// <summary>
        /// Overridden only to tag the inherited behaviour with the CustomerManagement authority
        /// attribute.
        /// </summary>
        [AuthorityAttribute( Module = ModuleAuthority.CustomerManagement )]
        public override void RemoveRelation( ProdInfo prodToRemove )
        {
            base.RemoveRelation( prodToRemove );
        }
        
        [AuthorityAttribute( Module = ModuleAuthority.CustomerManagement )]
        public override void AddNew( )
        {
               base.AddNew();
        }

        protected override void ShowViewModel( IProductMultiSelectionListManagerViewModel viewModel )
        {
            // Pre-checks the picker with the UsingProdNo of every product already shared, so
            // existing links start out selected.
            viewModel.InitDefaultSelectStates(
                Infos.Select( c => c.UsingProdNo )
                     .ToList() );

            // The picker is activated in the container first, and only then is the selection
            // content control opened.
            ClassFactory.GetInstance<IContainerSupplierManagerViewModel>().ActivateItem2( viewModel );
            ClassFactory.GetInstance<IContainerSupplierManagerViewModel>().OpenSelectionContentControl();
        }
    }
}
