/*
 * Serializable base for report rows: a row index kept as a string, plus supplier and customer
 * names.
 */
using System;

namespace Quabevo.Data.Entity
{
    [Serializable]
    public class BaseReportInfo
    {
        #region NotifyProperty

        public string Index { get; set; }

        public string SupplierName { get; set; }

        public string CustomerName { get; set; }

        #endregion

    }
}
