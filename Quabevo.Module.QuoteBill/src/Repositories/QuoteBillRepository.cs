/*
 * Quote-bill queries run as raw SQL through the inherited CreateSQLQuery: one numbers quotes
 * within an inquiry bill, the other counts undeleted quotes that have an undeleted purchase order.
 */
using System.Linq;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using NHibernate;

using Quabevo.Core.NH;
using Quabevo.Module.Bill.Base;


namespace Quabevo.Module.QuoteBill.Repositories
{
    public class QuoteBillRepository : BillRepository, IQuoteBillRepository
    {
        #region IQuoteBillRepository Members

        /// <summary>
        /// 生成流水号
        /// </summary>
        /// <param name="inquireBillNo"></param>
        /// <returns></returns>
        public string GenerateSerialNo(string inquireBillNo)
        {
            string sql = "select count(*) from BILL_QUOTE where FK_INQUIRE_BILL_NO=:inquireBillNo";
            // Counts every quote for the inquiry, with no IsDeleted filter, and adds one: 3
            // existing quotes give 4.
            long serialNo = this.CreateSQLQuery(sql).SetString("inquireBillNo", inquireBillNo).UniqueResult<long>() + 1;
            // D2 pads to at least two digits: 4 becomes "04", 123 stays "123".
            return serialNo.ToString("D2");
        }

        #endregion

        #region IQuoteBillRepository Members

        /// <summary>
        /// 统计已生成订单的报价单
        /// </summary>
        /// <returns></returns>
        public long CountOrderedQuote()
        {
            // Exists counts each quote once, even when several orders reference it.
            string sql = "select count(*) from BILL_QUOTE q where exists(select * from BILL_PURCHASE_ORDER p where q.BillNo=p.FK_QUOTE_BILL_NO and p.IsDeleted=0) and q.IsDeleted=0";
            return this.CreateSQLQuery(sql).UniqueResult<long>();
        }

        #endregion

    }
}
