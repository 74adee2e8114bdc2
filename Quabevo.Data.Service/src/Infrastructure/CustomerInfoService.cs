/*
 * Customer service that pairs customer rows with their contacter rows and keeps
 * Cache<CustomerInfo> in step with the database. SaveWithCache is the write entry point: it picks
 * delete, update or insert from Id and IsDeleted, runs that write in its own new-transaction
 * UnitOfWork, and only then changes the cache. Contacters are linked by CustomerNo rather than Id.
 * Reads attach at most one contacter, while writes replace the whole contacter set. Generic
 * condition lookups and counts go through the repository's IRespository view.
 */
using Quabevo.Core.Container;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service.Interface;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Service.Infrastructure
{
    public class CustomerInfoService : ICustomerInfoService
    {
        /// <summary>
        /// Customer repository, also cast to IRespository for condition queries and row counts.
        /// </summary>
        private readonly ICustomerInfoRepository _customerInfoRepository;
        private readonly ICustomerContacterInfoRepository _contacterInfoRepository;

        public CustomerInfoService(
            ICustomerInfoRepository customerInfoRepository,
            ICustomerContacterInfoRepository contacterInfoRepository
            )
        {
            _customerInfoRepository = customerInfoRepository;
            _contacterInfoRepository = contacterInfoRepository;
        }
        #region interface 

        /// <summary>
        /// When ispage is true, the resultsPerPage argument is replaced by
        /// AppSetting.LoadData().SupplierFirstLoadCount; for example, page 2 with a setting of 50
        /// asks for page 2 of 50 rows. When ispage is false, page and resultsPerPage are ignored
        /// and every customer is loaded.
        /// </summary>
        public List<CustomerInfo> GetCustomerInfos(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            if (ispage)
            {
                resultsPerPage = AppSetting.LoadData().SupplierFirstLoadCount;
                return _customerInfoRepository.GetCustomerInfosByPage(page, resultsPerPage).ToList();
            }
            return _customerInfoRepository.GetCustomerInfos().ToList();
        }
        private IEnumerable<CustomerInfo> GetListByCondition(string columnName, object value, bool isEqual = false, bool removeDelete = true)
        {
            // If the repository does not implement IRespository, this cast throws
            // InvalidCastException.
            return ((IRespository)_customerInfoRepository).GetListByCondition<CustomerInfo>(columnName, value, isEqual, removeDelete);
        }

        public CustomerInfo GetCustomerInfo(string customerNo)
        {
            return _customerInfoRepository.GetCustomerInfo(customerNo);
        }

        public CustomerInfo GetMirror(CustomerInfo item, bool IsRelatedDataInclude = true)
        {
            CustomerInfo info;
            // A positive Id is looked up by Id; an unsaved item falls back to CustomerNo. The
            // lookup can find nothing, and a null result is then returned without related data.
            if (item.Id > 0)
            {
                info = this.GetListByCondition("Id", item.Id).FirstOrDefault();
            }
            else
            {
                info = this.GetListByCondition("CustomerNo", item.CustomerNo).FirstOrDefault();
            }
            if (!IsRelatedDataInclude || info == null)
            {
                return info;
            }
            return GetRelativeEntity(info);
        }

        public CustomerInfo GetRelativeEntity(CustomerInfo Entity)
        {
            // A single contacter is fetched, so ContacterInfos becomes a one-item list, and the
            // contacter's name and TelNo are copied onto the flat fields. With no contacter found,
            // the entity is returned untouched.
            CustomerContacterInfo contacterInfo = _contacterInfoRepository.GetContacterInfo(Entity.CustomerNo);
            if (contacterInfo != null)
            {
                Entity.ContacterInfos = new List<CustomerContacterInfo> { contacterInfo };
                Entity.ContacterName = contacterInfo.ContacterName;
                Entity.ContacterTelNo = contacterInfo.TelNo;
            }
            return Entity;
        }

        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return ((IRespository)_customerInfoRepository).GetRowCount(IsincludeDeleted);
        }
        #endregion
        #region 附属

        public CustomerContacterInfo GetContacterInfo(string customerNo)
        {
            return _customerInfoRepository.GetContacterInfo(customerNo);
        }

        public bool IsNameSame(CustomerInfo info)
        {
            return _customerInfoRepository.IsNameSame(info);
        }

        public bool CheckCustomerExsit(string customerName)
        {
            return _customerInfoRepository.CheckCustomerExsit(customerName);
        }


        public bool CheckBillCoreReferenced(CustomerInfo info)
        {
            return _customerInfoRepository.CheckBillCoreReferenced(info);
        }

        /// <summary>
        /// 找出未被核心单引用的
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        public List<CustomerInfo> CheckBillCoreNoReferenced(List<CustomerInfo> infos)
        {
            return _customerInfoRepository.CheckBillCoreNoReferenced(infos); ;
        }

        #endregion


        #region ICommonHandler<CustomerInfo>

        public void SaveWithCache(CustomerInfo item)
        {
            if (item == null)
            {
                return;
            }
            // Id > 0 marks a stored customer: IsDeleted sends it to deletion, otherwise it is
            // updated, and any other Id is inserted. The cache call follows the database write, so
            // a write that throws leaves the cache as it was.
            if (item.Id > 0)
            {
                if (item.IsDeleted)
                {
                    this.DeleteCustomernfo(item);
                    Cache<CustomerInfo>.Remove(item);
                    return;
                }
                this.UpdateCustomerInfo(item);
                Cache<CustomerInfo>.Update(item);
                return;
            }
            InsertCustomerInfo(item);
            Cache<CustomerInfo>.Add(item);
        }
        #region 
        private void InsertCustomerInfo(CustomerInfo currentInfo)
        {
            // Complete is reached only if Insert returned without throwing.
            using (var uow = new UnitOfWork(UnitOfWorkOption.NewTransaction))
            {
                this.Insert(currentInfo);
                uow.Complete();
            }
        }
        private void Insert(CustomerInfo currentInfo)
        {
            // The customer row is written before its contacters, and each contacter takes
            // FK_CUSTOMER_NO from CustomerNo just before it is inserted.
            _customerInfoRepository.InsertCustomer(currentInfo);
            if (currentInfo.ContacterInfos != null)
            {
                foreach (CustomerContacterInfo contacterInfo in currentInfo.ContacterInfos)
                {
                    // A contacter is skipped only when both name and TelNo are null or whitespace;
                    // a name with a blank phone is still saved.
                    if (!string.IsNullOrWhiteSpace(contacterInfo.ContacterName) || !string.IsNullOrWhiteSpace(contacterInfo.TelNo))
                    {
                        contacterInfo.FK_CUSTOMER_NO = currentInfo.CustomerNo;
                        _contacterInfoRepository.InsertContacter(contacterInfo);
                    }
                }
            }
        }
        private void UpdateCustomerInfo(CustomerInfo currentInfo)
        {
            using (var uow = new UnitOfWork(UnitOfWorkOption.NewTransaction))
            {
                this.Update(currentInfo);
                uow.Complete();
            }
        }
        private void Update(CustomerInfo currentInfo)
        {
            _customerInfoRepository.UpdateCustomer(currentInfo);
            // Contacters are replaced, not merged: every stored row for this CustomerNo is
            // deleted, then the current list is inserted. ToList copies the rows before the
            // deletes start. A null ContacterInfos leaves the customer with no contacters.
            var oldcontactInfoS = _contacterInfoRepository.GetContacterInfos(currentInfo.CustomerNo).ToList();
            foreach (var contactInfo in oldcontactInfoS)
            {
                _contacterInfoRepository.DeleteContacter(contactInfo);//更新时先全部删除
            }
            if (currentInfo.ContacterInfos != null)
            {
                foreach (CustomerContacterInfo contacterInfo in currentInfo.ContacterInfos)
                {
                    if (!string.IsNullOrWhiteSpace(contacterInfo.ContacterName) || !string.IsNullOrWhiteSpace(contacterInfo.TelNo))
                    {
                        contacterInfo.FK_CUSTOMER_NO = currentInfo.CustomerNo;
                        _contacterInfoRepository.InsertContacter(contacterInfo);//再新增
                    }
                }
            }
        }
        private void DeleteCustomernfo(CustomerInfo currentInfo)
        {
            using (var uow = new UnitOfWork(UnitOfWorkOption.NewTransaction))
            {
                // The customer and all its contacters are deleted within the same unit before
                // Complete is called.
                _customerInfoRepository.DeleteCustomer(currentInfo);
                var oldcontactInfoS = _contacterInfoRepository.GetContacterInfos(currentInfo.CustomerNo).ToList();
                foreach (var contactInfo in oldcontactInfoS)
                {
                    _contacterInfoRepository.DeleteContacter(contactInfo);
                }
                uow.Complete();
            }
        }
        #endregion
        public IEnumerable<CustomerInfo> GetAll(bool isJustPart = false)
        {
            // isJustPart maps onto ispage, so true returns only page 0, sized by
            // SupplierFirstLoadCount.
            return this.GetCustomerInfos(isJustPart);
        }

        public int GetCount()
        {
            // Counts with the GetRowCount default, which passes false for IsincludeDeleted.
            return this.GetRowCount();
        }
        #endregion
    }
}
