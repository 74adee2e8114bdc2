/*
 * Declares a repository for CustomerInfo that extends IRespository: lists and paged reads, lookups
 * by customer number, a contact lookup, name and existence checks, reference checks, and insert,
 * update and delete.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    public interface ICustomerInfoRepository : IRespository
    {
        IEnumerable<CustomerInfo> GetCustomerInfos();

        IEnumerable<CustomerInfo> GetCustomerInfosByPage(int page, int resultsPerPage);

        CustomerInfo GetCustomerInfo(string customerNo);

        /// <summary>
        /// Returns the same CustomerContacterInfo type that
        /// ICustomerContacterInfoRepository.GetContacterInfo(string) returns, and takes the same
        /// argument type.
        /// </summary>
        CustomerContacterInfo GetContacterInfo(string customerNo);

        bool IsNameSame(CustomerInfo info);

        // 客户是否已存在, 客户名相同则认为客户相同。其他则认为不同
        bool CheckCustomerExsit(string customerName);

        // 判断能否删除客户，未被订单记载则返回true
        bool CheckBillCoreReferenced(CustomerInfo info);

        // 判断能否删除客户，被订单记载返回客户列表
        List<CustomerInfo> CheckBillCoreNoReferenced(List<CustomerInfo> infos);

        /// <summary>
        /// Returns object, so callers must cast any value they use.
        /// </summary>
        object InsertCustomer(CustomerInfo billInfo);

        void UpdateCustomer(CustomerInfo currentInfo);

        void DeleteCustomer(CustomerInfo currentInfo);
    }
}
