/*
 * Declares the delivery address service: lists with or without demo entries, lookups by ID, city
 * or main address, a mirror by id, switching the usual address, and save.
 */
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    using Quabevo.Core.AOP;
    using Entity;

    public interface IDeliveryAddressService : Interface.ICommonHandler<DeliveryAddress>
    {
        /// <summary>
        /// 获取非演示的送货地址
        /// </summary>
        /// <returns></returns>
        IEnumerable<DeliveryAddress> GetList();

        IEnumerable<DeliveryAddress> GetList(bool IsDemo);

        DeliveryAddress GetDeliveryAddress(int ID);

        long? GetIDBYCity(string city);

        IEnumerable<DeliveryAddress> GetDeliveryAddresses();

        DeliveryAddress GetMainDeliveryAddress();

        DeliveryAddress GetMirror(long id);
        /// <summary>
        /// Takes both the current and the newly selected address, so the switch involves two
        /// records.
        /// </summary>
        void SetUsualAddress(DeliveryAddress currentInfo,DeliveryAddress selectedInfo);

        void Save(DeliveryAddress item);
    }
}
