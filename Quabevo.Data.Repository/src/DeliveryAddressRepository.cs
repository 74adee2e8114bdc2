/*
 * Stores and queries delivery addresses in INFRA_DELIVERY_ADDRESS through the inherited generic
 * repository helpers. Every raw SQL read filters on IsDeleted=0, but delete removes the row
 * through Remove rather than setting the flag. SetUsualAddress flips the IsMain flag on one or two
 * addresses and passes each to SaveInfo. SaveInfo inserts the address when its Id is 0 and updates
 * it otherwise.
 */
using Quabevo.Core.AOP;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// {{
    /// <Query>
    ///     <From>INFRA_DELIVERY_ADDRESS</From>
    ///     <Elements>*</Elements>
    /// </Query>
    /// }} 
    /// </summary>
    [AOPClass]
    public class DeliveryAddressRepository : Respository<DeliveryAddress>, IDeliveryAddressRepository
    {
        #region Constructor
        public DeliveryAddressRepository()
        {

        }

        #endregion

        public IEnumerable<DeliveryAddress> GetList()
        {
            return this.GetList<DeliveryAddress>("select * from INFRA_DELIVERY_ADDRESS where IsDeleted=0", null);
        }

        public IEnumerable<DeliveryAddress> GetList(bool IsDemo)
        {
            // Returns only addresses whose IsDemo matches, with the highest id first.
            return this.GetList<DeliveryAddress>("select * from INFRA_DELIVERY_ADDRESS where IsDeleted=0 and IsDemo=@IsDemo order by id desc", new { IsDemo = IsDemo });
        }
        public object InsertDeliveryAddress(DeliveryAddress da)
        {
            return Add(da);
        }
        public void UpdateDeliveryAddress(DeliveryAddress da)
        {
            this.Modify(da);
        }
        public DeliveryAddress GetDeliveryAddress(int ID)
        {
            return this.GetEntityById(ID);
        }
        public void delete(DeliveryAddress deliveryAddress)
        {
            this.Remove(deliveryAddress);
        }
        /// <summary>
        /// Looks up the ID of a non-deleted address whose ReceiverCityText equals the given city
        /// exactly.
        /// </summary>
        public long? GetDataByScalar(string city)
        {
            return this.GetDataByScalar<long>("select ID from INFRA_DELIVERY_ADDRESS where IsDeleted=0 and ReceiverCityText=@city ", new { city = city });
        }
        /// <summary>
        /// Unlike GetDeliveryAddress, this excludes deleted rows and returns null when no row has
        /// that id.
        /// </summary>
        public DeliveryAddress GetMirror(long id)
        {
            return GetList<DeliveryAddress>("select * from INFRA_DELIVERY_ADDRESS where IsDeleted=0 and id=@id", new { id = id }).FirstOrDefault();
        }
        public void SetUsualAddress(DeliveryAddress currentInfo, DeliveryAddress selectedInfo)
        {
            // The flag is inverted, not set to true. With current IsMain true and selected false,
            // the two values swap. If both start out equal, both flip.
            currentInfo.IsMain = !currentInfo.IsMain;
            SaveInfo(currentInfo);

            if (selectedInfo != null)
            {
                selectedInfo.IsMain = !selectedInfo.IsMain;
                SaveInfo(selectedInfo);
            }
        }
        /// <summary>
        /// The count query returns exactly one row, so Single always has one value to take.
        /// </summary>
        public long GetMaxCount()
        {
            return GetList<long>(@"select count(*) from INFRA_DELIVERY_ADDRESS where IsDeleted=0", null).Single();
        }
        private void SaveInfo(DeliveryAddress info)
        {
            // An Id of 0 marks an address that was never saved, so it is inserted instead of
            // updated.
            if (info.Id == 0)
            {
                Add(info);
                return;
            }
            Modify(info);
        }
    }
}
