/*
 * Declares a repository for DeliveryAddress: lists with and without a demo flag, insert, update,
 * delete, lookups by int ID and long id, a city scalar, row counts, and a method that takes two
 * addresses.
 */
using System.Collections.Generic;
using Quabevo.Core.AOP;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    /// <summary>
    /// Marks the interface with AOPInterface from Quabevo.Core.AOP; none of the other interfaces
    /// shown carry it.
    /// </summary>
    [AOPInterface]
    public interface IDeliveryAddressRepository
    {
        IEnumerable<DeliveryAddress> GetList();

        IEnumerable<DeliveryAddress> GetList(bool IsDemo);

        object InsertDeliveryAddress(DeliveryAddress da);

        void UpdateDeliveryAddress(DeliveryAddress da);

        /// <summary>
        /// Takes an int ID, while GetMirror below takes a long id.
        /// </summary>
        DeliveryAddress GetDeliveryAddress(int ID);

        void delete(DeliveryAddress deliveryAddress);

        /// <summary>
        /// Nullable long, so callers must handle null.
        /// </summary>
        long? GetDataByScalar(string city);

        DeliveryAddress GetMirror(long id);

        void SetUsualAddress(DeliveryAddress currentInfo, DeliveryAddress selectedInfo);

        /// <summary>
        /// Omitting the argument passes false, bound at compile time from this declaration.
        /// </summary>
        int GetRowCount(bool IsincludeDeleted = false);

        long GetMaxCount();
    }
}
