/*
 * Reads supplier contacts from SUPPLIER_CONTRACTER_INFO and writes them back through the inherited
 * GetList, Add and Modify helpers. Reads skip rows whose IsDeleted flag is set. Deleting sets that
 * flag and updates the row instead of removing it.
 */
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using System.Collections.Generic;

namespace Quabevo.Data.Repository
{
    public class ContacterInfoRepository : Respository<ContacterInfo>, IContacterInfoRepository
    {
        #region IContacterInfoRepository 成员

        public IEnumerable<ContacterInfo> GetMainContacterInfos(string strSupplierNo)
        {
            // Filters only on the contact row, so a supplier's contacts come back even when that
            // supplier itself is marked deleted.
            var myinfos = this.GetList("select * from SUPPLIER_CONTRACTER_INFO where FK_SUPPLIER_NO=@strSupplierNo and IsDeleted=0", new { strSupplierNo = strSupplierNo }).ToList();

            return myinfos;
        }

        public IEnumerable<ContacterInfo> GetContacterInfos(string supplierNo)
        {
            // The join with SUPPLIER_INFO returns contacts only while the matching supplier row is
            // also not deleted.
            var sql = @"select a.* from  SUPPLIER_CONTRACTER_INFO a,SUPPLIER_INFO b 
                                where a.IsDeleted=0 and b.IsDeleted=0 and a.FK_SUPPLIER_NO=b.SupplierNo and b.SupplierNo=@supplierNo";
            return this.GetList(sql, new { supplierNo = supplierNo }).ToList();
        }


        public void InsertcontacterInfo(ContacterInfo item)
        {
            this.Add(item);
        }

        public void DeletecontacterInfo(ContacterInfo item)
        {
            // The flag must be set before Modify so that the update writes it; afterwards both
            // read methods skip the row.
            item.IsDeleted = true;
            this.Modify(item);
        }
        #endregion
    }
}
