/*
 * Supplier contact operations: reading contacts or main contacts for a supplier number, and
 * inserting or deleting a single ContacterInfo.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public interface IContacterInfoRepository
    {
        IEnumerable<ContacterInfo> GetMainContacterInfos(string strSupplierNo);
        void InsertcontacterInfo(ContacterInfo item);
        void DeletecontacterInfo(ContacterInfo item);
        IEnumerable<ContacterInfo> GetContacterInfos(string supplierNo);
    }
}
