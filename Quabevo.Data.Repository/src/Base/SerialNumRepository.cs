/*
 * Looks up numbers already used in module tables so that callers can find the largest one or
 * detect a clash. Each public method takes a SELECT fragment from one of two private builders and
 * appends a comparison: LIKE for the list methods, equality for the existence checks. Primary
 * numbers cover twelve modules and custom numbers cover four order and warehouse modules. Any
 * other module makes the builder throw ArgumentOutOfRangeException before any query runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;

namespace Quabevo.Data.Repository.Base
{
    public class SerialNumRepository : Respository<CustomSerialNumSetting>, ISerialNumRepository
    {
        public List<string> GetMaxPrimaryNos(SystemModule module, string primaryNoLikeClause)
        {
            string sql = GetPartSqlOfPrimaryNo(module) + " like @likeClause";

            return GetList<string>(sql, new { likeClause = primaryNoLikeClause }).ToList();
        }

        public bool IsExistPrimaryNo(SystemModule module, string primaryNo)
        {
            // The fragment ends with the bare column, so appending "= @primaryNo" completes its
            // WHERE clause, and the outer count(*) counts the matching rows.
            string sql = "select count(*) from (" + GetPartSqlOfPrimaryNo(module) +" = @primaryNo)";
            long? count = GetDataByScalar<long>(sql, new {primaryNo});
            // count is nullable, and a null compares false with > 0, so a missing scalar counts as
            // "not used".
            return count > 0;
        }

        /// <summary>
        /// Every fragment stops at "where t.[column]" with no operator, so the caller must always
        /// append a comparison and a parameter.
        /// </summary>
        private static string GetPartSqlOfPrimaryNo(SystemModule module)
        {
            // The empty starting value never reaches a caller, because each case overwrites it and
            // the default throws.
            string sql = string.Empty;
            switch (module)
            {
                case SystemModule.商品管理:
                    sql = "select t.[ProdNo] from PROD_INFO t where t.[ProdNo]";
                    break;
                case SystemModule.供应商管理:
                    sql = "select t.[SupplierNo] from SUPPLIER_INFO t where t.[SupplierNo]";
                    break;
                case SystemModule.采购订单管理:
                    sql = "select t.[BillNo] from BILL_PURCHASE_ORDER t where t.[BillNo]";
                    break;
                case SystemModule.销售订单管理:
                    sql = "select t.[BillNo] from BILL_SALE_ORDER t where t.[BillNo]";
                    break;
                case SystemModule.入库单管理:
                    sql = "select t.[BillNo] from BILL_ENTERWAREHOUSE t where t.[BillNo]";
                    break;
                case SystemModule.出库单管理:
                    sql = "select t.[BillNo] from BILL_OUTWAREHOUSE t where t.[BillNo]";
                    break;
                case SystemModule.盘点单管理:
                    sql = "select t.[BillNo] from BILL_CHECK_INFO t where t.[BillNo]";
                    break;
                case SystemModule.采购付款单管理:
                    sql = "select t.[BillNo] from BILL_PURCHASE_PAYMENT t where t.[BillNo]";
                    break;
                case SystemModule.采购发票单管理:
                    sql = "select t.[BillNo] from BILL_PURCHASE_INVOICE t where t.[BillNo]";
                    break;
                case SystemModule.询价单管理:
                    sql = "select t.[BillNo] from BILL_INQUIRE t where t.[BillNo]";
                    break;
                case SystemModule.报价单管理:
                    sql = "select t.[BillNo] from BILL_QUOTE t where t.[BillNo]";
                    break;
                case SystemModule.客户管理:
                    sql = "select t.[CustomerNo] from CUSTOMER_INFO t where t.[CustomerNo]";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("module", module, null);
            }
            return sql;
        }

        /// <summary>
        /// Same as GetMaxPrimaryNos, but it matches the BillCustomNo column, which only the four
        /// modules below support.
        /// </summary>
        public List<string> GetMaxCustomNos(SystemModule module, string customNoLikeClause)
        {
            string sql = GetPartSqlOfCustomNo(module) + " like @likeClause";

            return GetList<string>(sql, new { likeClause = customNoLikeClause }).ToList();
        }

        public bool IsExistCustomNo(SystemModule module, string customNo)
        {
            // Built like IsExistPrimaryNo. A module without a custom-number column throws here
            // instead of returning false.
            string sql = "select count(*) from (" + GetPartSqlOfCustomNo(module) + " = @customNo)";
            long? count = GetDataByScalar<long>(sql, new {customNo});
            return count > 0;
        }

        private static string GetPartSqlOfCustomNo(SystemModule module)
        {
            string sql = string.Empty;
            switch (module)
            {
                case SystemModule.采购订单管理:
                    sql = "select t.[BillCustomNo] from BILL_PURCHASE_ORDER t where t.[BillCustomNo]";
                    break;
                case SystemModule.销售订单管理:
                    sql = "select t.[BillCustomNo] from BILL_SALE_ORDER t where t.[BillCustomNo]";
                    break;
                case SystemModule.入库单管理:
                    sql = "select t.[BillCustomNo] from BILL_ENTERWAREHOUSE t where t.[BillCustomNo]";
                    break;
                case SystemModule.出库单管理:
                    sql = "select t.[BillCustomNo] from BILL_OUTWAREHOUSE t where t.[BillCustomNo]";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("module", module, null);
            }
            return sql;
        }
    }
}
