/*
 * Service layer for delivery addresses that passes reads straight to the injected repository and
 * wraps each write in its own UnitOfWork. Save routes an entity by its Id to InsertDeliveryAddress
 * or UpdateDeliveryAddress. Those methods, SetUsualAddress and deleteDeliveryAddress each open a
 * unit, make one repository call, then call Complete. Reads open no unit of work.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Data.Repository.Interface;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Service.Interface;
using Quabevo.Core.AOP;

namespace Quabevo.Data.Service
{
    [AOPClass]
    public class DeliveryAddressService : IDeliveryAddressService, ICommonHandler<DeliveryAddress>
    {
        /// <summary>
        /// Public and not readonly, so the repository can be reassigned after construction.
        /// </summary>
        public IDeliveryAddressRepository deliveryAddressRepository;
        public DeliveryAddressService(IDeliveryAddressRepository _deliveryAddressRepository)
        {
            this.deliveryAddressRepository = _deliveryAddressRepository;
        }

        /// <summary>
        /// Get Main Delivery Address
        /// </summary>
        /// <returns></returns>
        public DeliveryAddress GetMainDeliveryAddress()
        {

            // Loads the full list and keeps the first entry with IsMain set. It returns null when
            // none is marked, and if several are marked the first in the repository's order wins.
            return this.deliveryAddressRepository.GetList()
                .FirstOrDefault(tr => tr.IsMain);

        }

        public DeliveryAddress GetMirror(long id)
        {
            return this.deliveryAddressRepository.GetMirror(id);
        }

        public void SetUsualAddress(DeliveryAddress currentInfo, DeliveryAddress selectedInfo)
        {
            // Complete is reached only after the repository call returns, so an exception from it
            // leaves the unit disposed without Complete having been called.
            using (UnitOfWork unitOfWork = new UnitOfWork(UnitOfWorkOption.DefaultOption))
            {
                this.deliveryAddressRepository.SetUsualAddress(currentInfo, selectedInfo);
                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// Method get DeliveryAddress List
        /// </summary>
        /// <returns>List</returns>
        public IEnumerable<DeliveryAddress> GetDeliveryAddresses()
        {
            return deliveryAddressRepository.GetList();
        }

        public virtual IEnumerable<DeliveryAddress> GetList()
        {
            return this.deliveryAddressRepository.GetList();
        }

        public virtual IEnumerable<DeliveryAddress> GetList(bool IsDemo)
        {
            return this.deliveryAddressRepository.GetList(IsDemo);
        }

        public virtual DeliveryAddress GetDeliveryAddress(int ID)
        {
            return deliveryAddressRepository.GetDeliveryAddress(ID);
        }
        public virtual long? GetIDBYCity(string city)
        {
            // Forwards the city unchanged to the repository's scalar query and returns its
            // nullable long as given.
            return deliveryAddressRepository.GetDataByScalar(city);

        }

        public void Save(DeliveryAddress item)
        {
            // A null item is ignored with no error.
            if (item == null) return;

            // Example: Id 7 goes to UpdateDeliveryAddress, while Id 0 or a negative Id goes to
            // InsertDeliveryAddress.
            if (item.Id > 0)
            {
                // A flagged item also goes through UpdateDeliveryAddress; Save never calls
                // deleteDeliveryAddress.
                if (item.IsDeleted)
                {
                    this.UpdateDeliveryAddress(item);
                    return;
                }
                this.UpdateDeliveryAddress(item);
                return;
            }

            this.InsertDeliveryAddress(item);
        }
        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return deliveryAddressRepository.GetRowCount(IsincludeDeleted);
        }

        /// <summary>
        /// Method get the Max Delivery Address List
        /// </summary>
        /// <returns>count</returns>
        public long GetMaxCount()
        {
            return deliveryAddressRepository.GetMaxCount();
        }
        public DeliveryAddress GetMirror(DeliveryAddress item, bool IsRelatedDataInclude = false)
        {
            // Reads item.Id, so a null item throws NullReferenceException; the lookup uses only
            // the Id.
            return deliveryAddressRepository.GetMirror(item.Id);
        }

        /// <summary>
        /// An address has no related data, so the entity comes back as given.
        /// </summary>
        public DeliveryAddress GetRelativeEntity(DeliveryAddress Entity)
        {
            return Entity;
        }

        #region Operationt Methods
        /// <summary>
        /// Each write method opens its own unit, so calling two of them in a row gives two separate
        /// units rather than one.
        /// </summary>
        public virtual void InsertDeliveryAddress(DeliveryAddress da)
        {
            using (UnitOfWork unit = new UnitOfWork(UnitOfWorkOption.DefaultOption))
            {
                this.deliveryAddressRepository.InsertDeliveryAddress(da);
                unit.Complete();
            }
        }
        public virtual void UpdateDeliveryAddress(DeliveryAddress da)
        {
            using (UnitOfWork unit = new UnitOfWork(UnitOfWorkOption.DefaultOption))
            {
                this.deliveryAddressRepository.UpdateDeliveryAddress(da);
                unit.Complete();
            }
        }
        public virtual void deleteDeliveryAddress(DeliveryAddress da)
        {
            using (UnitOfWork unit = new UnitOfWork(UnitOfWorkOption.DefaultOption))
            {
                this.deliveryAddressRepository.delete(da);
                unit.Complete();
            }
        }
        #endregion
    }
}
