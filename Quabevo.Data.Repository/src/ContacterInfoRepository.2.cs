/*
 * Reads and writes supplier contact rows in contacter_info through the generic base repository.
 * Lookups run parameterised SQL through GetList, and writes go through Add and Modify. Rows are
 * never removed: deleting one sets IsDeleted, and both reads here skip such rows.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Base;

namespace Quabevo.Data.Repository
{
    public class ContacterInfoRepository : Respository<ContacterInfo>, IContacterInfoRepository
    {
        /// <summary>
        /// Matches an empty supplier number when null is passed. Returns at most one row, the main
        /// contact.
        /// </summary>
        public IEnumerable<ContacterInfo> GetMainContacterInfos(string strSupplierNo)
        {
            // LIMIT 0, 1 has no ORDER BY, so if several live rows for one supplier are flagged
            // main, which one comes back is not fixed.
            return GetList<ContacterInfo>(
                @"
SELECT   *
FROM     contacter_info  
WHERE    isdeleted = 0
         AND fksupplierno = @fksupplierno
         AND ifmainmasterinfo = true
LIMIT    0 , 1",
                new
                {
                    fksupplierno = strSupplierNo ?? "",
                });
        }

        public void InsertcontacterInfo(ContacterInfo item)
        {
            Add(item);
        }

        public void DeletecontacterInfo(ContacterInfo item)
        {
            // The caller's own object is flagged and then saved with Modify, so the row stays in
            // the table while the isdeleted = 0 filters in both lookups skip it.
            item.IsDeleted = true;
            Modify(item);
        }

        /// <summary>
        /// Main contact first, then newest first.
        /// </summary>
        public IEnumerable<ContacterInfo> GetContacterInfos(string supplierNo)
        {
            // Unlike GetMainContacterInfos, a null supplierNo is passed through unchanged.
            // Comparing a column to NULL matches nothing in SQL, so the result is then empty.
            return GetList<ContacterInfo>(  
                @"SELECT *
                    FROM contacter_info
                    WHERE isdeleted = 0
                        AND FKSupplierNo = @fksupplierno
                    ORDER BY IfMainMasterInfo DESC, Id DESC",
                new
                {
                    fksupplierno = supplierNo,
                });

        }

    }
}
