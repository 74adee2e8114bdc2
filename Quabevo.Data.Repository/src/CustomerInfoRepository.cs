/*
 * Reads and writes customer records whose soft-delete flag is clear, using the generic base
 * repository for list queries and for add and modify. List reads then call FillContracters, which
 * fetches all contacters from the repository passed to the constructor and attaches the most
 * recent one to each customer. Name checks, bill-reference checks and the batch filter run their
 * own count or existence SQL against the customer and bill tables. Deletion does not remove a row;
 * it sets IsDeleted and saves, which hides the customer from every query here because each filters
 * on IsDeleted=0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 客户信息操作
    /// </summary>
    public class CustomerInfoRepository:Respository<CustomerInfo>, ICustomerInfoRepository
    {
        /// <summary>
        /// Set once by the constructor; it fills contact fields on listed customers and answers
        /// GetContacterInfo.
        /// </summary>
        private readonly ICustomerContacterInfoRepository _childRepository;

        public CustomerInfoRepository(ICustomerContacterInfoRepository customerContacterInfoRepository)
        {
            this._childRepository = customerContacterInfoRepository;
        }

        /// <summary>
        /// 获取所有客户信息
        /// </summary>
        public IEnumerable<CustomerInfo> GetCustomerInfos()
        {
            var list = GetList("select * from CUSTOMER_INFO c where c.IsDeleted=0 order by c.[CustomerNo] desc").ToList();
            FillContracters(list);
            return list;
        }

        public IEnumerable<CustomerInfo> GetCustomerInfosByPage(int page, int resultsPerPage)
        {
            // page is zero-based: page 2 with 20 per page skips 40 rows, so the limit clause
            // returns rows 41 to 60 in descending CustomerNo order.
            var startValue = page * resultsPerPage;
            var list = GetList("select * from CUSTOMER_INFO c where c.IsDeleted=0 " +
                               "order by c.[CustomerNo] desc limit @startValue,@resultsPerPage", new { startValue = startValue, resultsPerPage = resultsPerPage }).ToList();
            FillContracters(list);
            return list;
        }

        /// <summary>
        /// 加载联系人信息
        /// </summary>
        /// <param name="infos"></param>
        private void FillContracters(List<CustomerInfo> infos)
        {
            // All contacters are fetched in one call and matched in memory, so a list of N
            // customers costs one contacter query rather than N.
            var allContacters = this._childRepository.GetContacterInfos().ToList();
            foreach (var customerInfo in infos)
            {
                // The newest UpdatedTime wins, and the larger Id breaks a tie; a customer with no
                // contacter keeps its fields unchanged.
                var cInfo = allContacters.Where(r => r.FK_CUSTOMER_NO == customerInfo.CustomerNo).OrderByDescending(r => r.UpdatedTime).ThenByDescending(r => r.Id).FirstOrDefault();
                if (cInfo != null)
                {
                    // Only this one contacter is appended, and its name and phone are copied onto
                    // the customer's flat fields.
                    customerInfo.ContacterInfos.Add(cInfo);
                    customerInfo.ContacterName = cInfo.ContacterName;
                    customerInfo.ContacterTelNo = cInfo.TelNo;
                }
            }
        }

        /// <summary>
        /// 根据客户编号获取客户信息
        /// </summary>
        public CustomerInfo GetCustomerInfo(string customerNo)
        {
            return GetList<CustomerInfo>("select * from CUSTOMER_INFO where CustomerNo=@customerNo and IsDeleted=0", new {customerNo}).FirstOrDefault();
        }

        /// <summary>
        /// 根据客户编号获取联系人信息
        /// </summary>
        public CustomerContacterInfo GetContacterInfo(string customerNo)
        {
            return _childRepository.GetContacterInfo(customerNo);
        }

        /// <summary>
        /// 是否存在同名的客户信息
        /// </summary>
        public bool IsNameSame(CustomerInfo info)
        {
            // The ID<>@ID clause leaves out the record being checked, so saving an existing
            // customer under its own unchanged name is not a duplicate; the query yields 1 or 0.
            var queryResult=this.GetList<int>("SELECT case when EXISTS(\r\nselect * from CUSTOMER_INFO   \r\nwhere isdeleted=0\r\nand CustomerName=@CustomerName \r\nand ID<>@ID)  then 1 else 0 end", new
                {
                    CustomerName = info.CustomerName,  
                    ID=info.Id
                }).FirstOrDefault();
            return queryResult==1;
        }

        /// <summary>
        /// 根据客户名称查询客户是否已经存在
        /// </summary>
        /// <param name="customerName">客户名称</param>
        public bool CheckCustomerExsit(string customerName)
        {
            // Unlike IsNameSame this ignores Id, so it also counts the stored row of the customer
            // being edited.
            var result =
                this.GetList<long>("select count(*) from CUSTOMER_INFO where CustomerName=@customerName and IsDeleted=0", new
                    {
                        customerName
                    }).Single();
            return result>0;
        }

        /// <summary>
        /// 根据客户信息核心查询该客户是否已经存在单据信息
        /// </summary>
        /// <param name="info">要校验的客户信息</param>
        public bool CheckBillCoreReferenced(CustomerInfo info)
        {
            // A null customer is treated as unreferenced instead of throwing.
            if (info == null)
            {
                return false;
            }
            // Outbound bills are counted first and a hit returns at once, so the sale-order count
            // runs only when no live outbound bill refers to the customer.
            var count1 = this.GetList<long>("select count(*) from BILL_OUTWAREHOUSE b where b.FK_CUSTOMER_NO=@CustomerNo and b.IsDeleted=0", new
                {
                    info.CustomerNo
                }).Single();
            if (count1 > 0)
            {
                return true;
            }
            var count2 = this.GetList<long>("select count(*) from BILL_SALE_ORDER b where b.FK_CUSTOMER_NO=@CustomerNo and b.IsDeleted=0", new { info.CustomerNo }).Single();
            if (count2 > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 批量删除同时验证客户引用信息，并返回非引用信息的数据
        /// </summary>
        /// <param name="infos">客户信息</param>
        public List<CustomerInfo> CheckBillCoreNoReferenced(List<CustomerInfo> infos)
        {
            var customerNos = infos.Select(r => r.CustomerNo).ToList();
            // Dapper expands @CustomerNos into an IN list; the union sums live outbound and
            // sale-order bills per customer and keeps numbers counted above zero. Example: for A,
            // B and C, where A has two outbound bills and C one sale order, A and C are returned
            // as referenced and the method returns only B.
            var sql = @"
select FK_CUSTOMER_NO from 
(
	select FK_CUSTOMER_NO, sum(cnt) as cnt from 
	(
		select b.FK_CUSTOMER_NO, count(*) as cnt from BILL_OUTWAREHOUSE b where b.FK_CUSTOMER_NO in @CustomerNos and b.IsDeleted=0 group by b.FK_CUSTOMER_NO
		union all
		select b.FK_CUSTOMER_NO, count(*) as cnt from BILL_SALE_ORDER b where b.FK_CUSTOMER_NO in @CustomerNos and b.IsDeleted=0 group by b.FK_CUSTOMER_NO
	) group by FK_CUSTOMER_NO
) where cnt > 0";
            var primaryKeysRefed = GetList<string>(sql, new { CustomerNos = customerNos });
            // The caller's objects are kept in their original order.
            return infos.Where(r => !primaryKeysRefed.Contains(r.CustomerNo)).ToList();

        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="currentInfo">数据</param>
        public object InsertCustomer(CustomerInfo currentInfo)
        {
            // The number check runs before the insert, so the row is added only after
            // PrimaryNumChecker.Check returns.
            PrimaryNumChecker.Check(SystemModule.CustomerInfo, currentInfo.CustomerNo);
            return base.Add(currentInfo);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="currentInfo">要修改的数据</param>
        public void UpdateCustomer(CustomerInfo currentInfo)
        {
            base.Modify(currentInfo);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="currentInfo">要删除的数据</param>
        public void DeleteCustomer(CustomerInfo currentInfo)
        {
            // The flag is also set on the caller's instance, so that object reads as deleted after
            // the call.
            currentInfo.IsDeleted = true;
            base.Modify(currentInfo);
        }
    }
}
