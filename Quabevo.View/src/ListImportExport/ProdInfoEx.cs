/*
 * Pairs a ProdInfo with an add-to-warehouse flag and an optional quantity and unit price.
 */
using Quabevo.Data.Entity;

namespace Quabevo.View.ListImportExport
{
    internal class ProdInfoEx
    {
        public ProdInfo ProdInfo { get; set; }
        public bool CanAddToEnterWare { get; set; }
        public decimal? Quantity { get; set; }

        public decimal? UnitPrice { get; set; }
    }
}
