/*
 * Single-select counterpart of the supplier list view model: it sets the inherited list to single
 * selection and offers the same SelectAll, which filters Infos by CurrentFilter when one is set
 * and passes the result with IsAllSelected to AllSelectedAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using System.Windows.Controls;
using Quabevo.View.Interface;

namespace Quabevo.View.Supplier.ViewModels
{
    class SupplierSingleSelectionListManagerViewModel : SupplierSelectionViewListManagerViewModel, ISupplierSingleSelectionListManagerViewModel
    {
        public SupplierSingleSelectionListManagerViewModel(ISysAdminParamService sysAdminParamService)
            : base(sysAdminParamService)
        {
            SelectMode = SelectionMode.Single;
        }

        public override void SetDefaultSelectStates(IList<string> selectedNos)
        {
            
        }

        public Action<IList<SupplierInfo>, bool> AllSelectedAction { get; set; }

        public void SelectAll()
        {
            List<SupplierInfo> supNos = new List<SupplierInfo>();
            // Copies Infos so filtering works on a snapshot; the cast needs Infos to be a sequence
            // of SupplierInfo.
            supNos.AddRange((IEnumerable<SupplierInfo>)Infos);

            List<SupplierInfo> supplierInfos;
            if (CurrentFilter != null)
            {
                supplierInfos = supNos.Where(CurrentFilter).OfType<SupplierInfo>().ToList();
            }
            else
            {
                supplierInfos = supNos.OfType<SupplierInfo>().ToList();
            }

            if (AllSelectedAction != null)
            {
                // ToList gives the callback its own copy of the list.
                AllSelectedAction(supplierInfos.ToList(), IsAllSelected);
            }
        }
    }
}
