/*
 * Reads and saves customers and hands contact work to the injected contact repository.
 * SaveInfoByName finds a customer by name. If none is found, it checks the number and adds the
 * customer. It then saves the contacts under the customer number, all inside one unit of work that
 * is completed last. GetMaxCount supplies the day's highest customer number.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Base;
using Quabevo.Data.Repository.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Repository.Infrastructure
{
    public class CustomerInfoRepository : Respository<CustomerInfo>, ICustomerInfoRepository
    {
        /// <summary>
        /// Contact repository that this class uses for all contact reads and writes.
        /// </summary>
        private readonly ICustomerContacterInfoRepository _childRepository;
        public CustomerInfoRepository(ICustomerContacterInfoRepository customerContacterInfoRepository)
        {
            _childRepository = customerContacterInfoRepository;
        }

        /// <summary>
        /// 取得所有客户信息 按客户编号排序
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CustomerInfo> GetCustomerInfos()
        {
            // Sorting happens in memory after every customer that is not deleted has been loaded.
            var infos = GetList<CustomerInfo>("select * from CUSTOMER_INFO where IsDeleted=0").OrderBy(tr => tr.CustomerNo);

            return infos;
        }

        /// <summary>
        /// 获取该客户下最近更新的联系人信息
        /// </summary>
        /// <param name="customerNo"></param>
        /// <returns></returns>
        public CustomerContacterInfo GetLastestContacterInfos(string customerNo)
        {
            return _childRepository.GetLastestContacterInfos(customerNo);
        }

        /// <summary>
        /// 将客户信息存储 存储库中 按照客户名称存储
        /// </summary>
        /// <param name="info"></param>
        public void SaveInfoByName(CustomerInfo info)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                var oinfo = GetByName(info.CustomerName);
                if (oinfo == null)
                {
                    // 保存客户的时候编号生成
                    PrimaryNumChecker.Check(SystemModule.CustomerInfo, info.CustomerNo);
                    Add(info);
                }
                else
                {
                    // A customer found by name is not modified; only its Id is copied onto the
                    // incoming object.
                    info.Id = oinfo.Id;
                }

                // Runs for both new and existing customers, so contacts are saved in either case.
                _childRepository.SaveInfosByName(info.ContacterInfos, info.CustomerNo);

                // Reached only when no earlier step threw.
                unitOfWork.Complete();
            }
        }

        public CustomerInfo GetByName(string customerName)
        {
            return GetList<CustomerInfo>("select * from CUSTOMER_INFO where CustomerName=@customerName and IsDeleted=0", new { customerName }).FirstOrDefault();
        }

        /// <summary>
        /// 取得当天客户编号的最大值
        /// </summary>
        /// <returns></returns>
        public long GetMaxCount()
        {
            var day = DateTime.Now.ToString("yyyyMMdd");
            // The day goes in as an eight-digit year-month-day string; with no match the null
            // scalar becomes 0.
            return GetDataByScalar<long>(SQLBuilder.GetMaxCountSQL("CUSTOMER_INFO", "CustomerNo"), new { day }) ?? 0;
        }
    }
}
