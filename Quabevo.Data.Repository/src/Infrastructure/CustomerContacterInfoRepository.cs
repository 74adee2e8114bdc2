/*
 * Reads and saves a customer's contacts, matching rows by customer number and contact name and
 * skipping soft-deleted rows. Saving stamps each contact with the customer number, looks up a
 * stored row by name through GetByName, and then either adds the contact or modifies the stored
 * row.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Repository.Infrastructure
{
    public class CustomerContacterInfoRepository : Respository<CustomerContacterInfo>, ICustomerContacterInfoRepository
    {
        /// <summary>
        /// 获取该客户下最近更新的联系人信息
        /// </summary>
        /// <param name="customerNo"></param>
        /// <returns></returns>
        public CustomerContacterInfo GetLastestContacterInfos(string customerNo)
        {
            var infos = GetList<CustomerContacterInfo>("select * from CUSTOMER_CONTACTER_INFO where FK_CUSTOMER_NO=@customerNo and IsDeleted=0", new { customerNo });
            // All of the customer's contacts are loaded and sorted in memory; with none, the
            // result is null.
            var orderInfos = infos.OrderByDescending(tr => tr.UpdatedTime);
            return orderInfos.FirstOrDefault();
        }

        /// <summary>
        /// 将联系人存储 存储库中 按照客户编号存储
        /// </summary>
        /// <param name="infos"></param>
        /// <param name="customerNo"></param>
        public void SaveInfosByName(IEnumerable<CustomerContacterInfo> infos, string customerNo)
        {
            // A null or empty set returns before any database call.
            if (infos == null || infos.Count() == 0)
                return;

            foreach (var info in infos)
            {
                // The number is set before the lookup and the write, so the saved row belongs to
                // this customer whatever the caller supplied.
                info.FK_CUSTOMER_NO = customerNo;
                // The lookup matches by customer number and contacter name, so each contact
                // updates its own stored row or is added when none exists.
                var oinfo = GetByName(customerNo, info.ContacterName);
                if (oinfo == null)
                {
                    Add(info);
                }
                else
                {
                    // Copying the stored Id makes Modify update that row instead of adding a
                    // duplicate.
                    info.Id = oinfo.Id;
                    Modify(info);
                }
            }
        }

        private CustomerContacterInfo GetByName(string customerNo, string contacterName)
        {
            // If several rows share the name, the first one the query returns is used.
            return GetList<CustomerContacterInfo>("select * from CUSTOMER_CONTACTER_INFO where FK_CUSTOMER_NO=@customerNo and ContacterName=@contacterName and IsDeleted=0", new { customerNo, contacterName }).FirstOrDefault();
        }

    }
}
