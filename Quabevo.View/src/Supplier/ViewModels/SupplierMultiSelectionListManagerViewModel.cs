/*
 * Multi-select supplier list view model: the constructor switches the inherited list to multiple
 * selection, SetDefaultSelectStates rebuilds SelectedInfos from supplier numbers, and SelectAll
 * gathers the suppliers that pass the current filter and hands them, with IsAllSelected, to the
 * callback the owner placed in AllSelectedAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface;
using System.Windows.Controls;

namespace Quabevo.View.Supplier.ViewModels
{
    class SupplierMultiSelectionListManagerViewModel : SupplierSelectionViewListManagerViewModel, ISupplierMultiSelectionListManagerViewModel
    {
        public SupplierMultiSelectionListManagerViewModel(ISysAdminParamService sysAdminParamService)
            : base(sysAdminParamService)
        {
            SelectMode = SelectionMode.Multiple;
        }

        /// <summary>
        /// Any previous selection is cleared first; suppliers whose number is not in selectedNos
        /// end up unselected, and a null list leaves none selected.
        /// </summary>
        public override void SetDefaultSelectStates(IList<string> selectedNos)
        {
            SelectedInfos.Clear();
            foreach (SupplierInfo supplierInfo in Infos)
            {
                // Each supplier costs one Contains scan of selectedNos, and only suppliers whose
                // SupplierNo is found there are added.
                if (selectedNos != null && selectedNos.Contains(supplierInfo.SupplierNo))
                {
                    SelectedInfos.Add(supplierInfo);
                }
            }
        }

        /// <summary>
        /// Invoked by SelectAll; when it is unset, SelectAll builds the list and does nothing with
        /// it.
        /// </summary>
        public Action<IList<SupplierInfo>, bool> AllSelectedAction { get; set; }

        public void SelectAll()
        {
            List<SupplierInfo> supNos = new List<SupplierInfo>();
            supNos.AddRange((IEnumerable<SupplierInfo>)Infos);

            List<SupplierInfo> supplierInfos;
            if (CurrentFilter != null)
            {
                // OfType also drops null entries; with no filter every non-null supplier is passed
                // on.
                supplierInfos = supNos.Where(CurrentFilter).OfType<SupplierInfo>().ToList();
            }
            else
            {
                supplierInfos = supNos.OfType<SupplierInfo>().ToList();
            }

            if (AllSelectedAction != null)
            {
                AllSelectedAction(supplierInfos.ToList(), IsAllSelected);
            }
        }
    }
}
