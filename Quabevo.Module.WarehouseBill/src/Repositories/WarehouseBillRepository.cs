/*
 * Answers stock questions about warehouse records from the database. CheckBillReferenced runs two
 * raw SQL counts over non-deleted bills, inbound first and then outbound. Each count looks for
 * bills whose ProdNos text contains the record's ProdNo, and the method stops at the first
 * non-zero count. The three Count methods each count WarehouseInfo rows whose current quantity is
 * below zero, above the upper limit or below the lower limit.
 */
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using NHibernate.Linq;
using System.Linq;

namespace Quabevo.Module.WarehouseBill.Repositories
{
    /// <summary>
    /// 单据Repository
    /// </summary>
    public class WarehouseBillRepository : BillRepository, IWarehouseBillRepository
    {
        /// <summary>
        /// 根据工程号查询单据是否被引用
        /// </summary>
        /// <param name="info">库存信息</param>
        /// <returns>true表示已被引用</returns>
        public bool CheckBillReferenced(WarehouseInfo info)
        {
            // A null record counts as unreferenced, and no query runs.
            if (info == null)
            {
                return false;
            }

            //入库单检查
            var inSqlQuery = CreateSQLQuery("select count(*) from BILL_ENTERWAREHOUSE where ProdNos like :prodNo and IsDeleted=0");
            // With % on both sides, ProdNo can appear anywhere in the stored text, so ProdNo 12
            // also matches a row holding 123. A null ProdNo formats as %%, which matches every
            // non-null ProdNos.
            inSqlQuery.SetString("prodNo", string.Format("%{0}%", info.ProdNo));
            var inCount = inSqlQuery.UniqueResult<long>();
            if (inCount > 0)
            {
                return true;
            }

            //出库单检查
            var outSqlQuery = CreateSQLQuery("select count(*) from BILL_OUTWAREHOUSE where ProdNos like :prodNo and IsDeleted=0");
            outSqlQuery.SetString("prodNo", string.Format("%{0}%", info.ProdNo));
            var outCount = outSqlQuery.UniqueResult<long>();
            if (outCount > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 统计小于0的
        /// </summary>
        /// <returns></returns>
        public long CountNegative()
        {
            var query = Query<WarehouseInfo>((x => x.NowQuantity < 0)).RowCount();

            return query;
        }

        /// <summary>
        /// 统计大于上限的
        /// </summary>
        /// <returns></returns>
        public long CountOver()
        {
            // A row where either quantity is null fails the comparison and is not counted. The
            // same holds for the lower limit in CountUnder.
            var query = Query<WarehouseInfo>((x => x.NowQuantity > x.UpperQuantity)).RowCount();

            return query;
        }

        /// <summary>
        /// 统计小于下限的
        /// </summary>
        /// <returns></returns>
        public long CountUnder()
        {
            var query = Query<WarehouseInfo>((x => x.NowQuantity < x.LowerQuantity)).RowCount();

            return query;
        }
    }
}
