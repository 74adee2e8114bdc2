/*
 * Purchase payment service that forwards list, reload and count calls to its repository and routes
 * Save to an insert, update or delete. A null item is ignored. A positive Id means a stored bill,
 * which is deleted when IsDeleted is set and updated otherwise, and any other Id is inserted.
 * Every write opens its own new-transaction UnitOfWork.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Data.Service.Interface;

namespace Quabevo.Data.Service
{
    public class PurchasePaymentService : IPurchasePaymentService
    {
        private readonly IPurchasePaymentRepository _repository;

        public PurchasePaymentService(IPurchasePaymentRepository repository)
        {
            _repository = repository;
        }


        #region IPurchasePaymentService 成员

        public IEnumerable<PurchasePaymentBillInfo> GetList(string orderNo)
        {
            return _repository.GetList(orderNo);
        }

        #endregion

        #region ICommonHandler<PurchasePaymentBillInfo> 成员

        public PurchasePaymentBillInfo GetMirror(PurchasePaymentBillInfo item, bool IsRelatedDataInclude = true)
        {
            // Only item.Id is used for the lookup; IsRelatedDataInclude has no effect here.
            return _repository.GetMirror(item.Id);
        }

        public void Save(PurchasePaymentBillInfo item)
        {
            if (item == null)
            {
                return;
            }
            // IsDeleted matters only for a positive Id, so an unsaved bill marked deleted is still
            // inserted.
            if (item.Id > 0)
            {
                if (item.IsDeleted)
                {
                    this.Delete(item);
                    return;
                }
                this.Modify(item);
                return;
            }
            this.Insert(item);
        }

        private void Insert(PurchasePaymentBillInfo item)
        {
            // The unit is completed only after the repository write returns; Modify and Delete are
            // built the same way.
            using (var uow = new UnitOfWork(UnitOfWorkOption.NewTransaction))
            {
                _repository.Insert(item);
                uow.Complete();
            }
        }

        private void Modify(PurchasePaymentBillInfo item)
        {
            using (var uow = new UnitOfWork(UnitOfWorkOption.NewTransaction))
            {
                _repository.Update(item);
                uow.Complete();
            }
        }

        private void Delete(PurchasePaymentBillInfo item)
        {
            using (var uow = new UnitOfWork(UnitOfWorkOption.NewTransaction))
            {
                _repository.Delete(item);
                uow.Complete();
            }
        }

        /// <summary>
        /// A purchase payment has no related data, so GetRelativeEntity gives the entity back as
        /// it is.
        /// </summary>
        public int GetRowCount(bool IsincludeDeleted = false)
        {
            // IsincludeDeleted goes to the repository unchanged, with false as the default.
            return _repository.GetRowCount(IsincludeDeleted);
        }

        public PurchasePaymentBillInfo GetRelativeEntity(PurchasePaymentBillInfo Entity)
        {
            return Entity;
        }
        #endregion
    }
}
