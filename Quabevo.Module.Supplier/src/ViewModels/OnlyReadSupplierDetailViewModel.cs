/*
 * A read-only supplier detail view model that reuses the base supplier detail logic and adds one
 * display value, the registered capital.
 */
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;

namespace Quabevo.Module.Supplier.ViewModels
{
    internal class OnlyReadSupplierDetailViewModel : ReadSupplierDetailViewModel, IOnlyReadSupplierDetailViewModel
    {
        public string RegisteredCapital
        {
            get
            {
                // With no capital value the property gives null, so the unit and currency texts
                // never show alone; otherwise the three parts are joined with no separator, e.g.
                // "500" then the unit text then the currency text.
                if (string.IsNullOrEmpty(CurrentInfo.RegisteredCapital))
                    return null;
                return CurrentInfo.RegisteredCapital + CurrentInfo.RegisteredCapitalUnitText + CurrentInfo.RegisteredCapitalCurrencyText;
            }
        }


        public OnlyReadSupplierDetailViewModel(ISupplierRepository supplierRepository) :
            base(supplierRepository)
        {
        }

    }

}
