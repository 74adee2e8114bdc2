/*
 * Holds two static maps keyed by entity type for the eight cached types: the data service that
 * loads each type, and a CacheManager holding each type's collection. Init must run before
 * anything reads MangerMap, and it fills ServiceMap first because each CacheManager constructor
 * looks up its own service there. Cache<T> and Cache.BackGroundLoad reach the managers only
 * through MangerMap, so asking for a type not listed here throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.Container;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Interface;

namespace Quabevo.Data.Service
{
    internal class CacheConfig
    {
        private static Dictionary<Type, ICacheService<ICacheEntity>> _serviceMap;
        /// <summary>
        /// Public field as well as the property below; both expose the same dictionary.
        /// </summary>
        public static Dictionary<Type, ICacheManager<Quabevo.Data.Entity.Entity>> _mangerMap;

        public static Dictionary<Type, ICacheService<ICacheEntity>> ServiceMap
        {
            get
            {
                return _serviceMap;
            }
        }
        public static Dictionary<Type, ICacheManager<Quabevo.Data.Entity.Entity>> MangerMap
        {
            get
            {
                return _mangerMap;
            }
        }

        public static void Init()
        {
            // Built before _mangerMap because each new CacheManager<T>() reads its service from
            // this map in its constructor; swapping the two assignments would make manager
            // creation fail.
            _serviceMap = new Dictionary<Type, ICacheService<ICacheEntity>>()
                              {
                                  {typeof(ProdInfo), ClassFactory.GetInstance<IProdInfoService>()},
                                  {typeof(SupplierInfo), ClassFactory.GetInstance<ISupplierInfoService>()},
                                  {typeof(CustomerInfo), ClassFactory.GetInstance<ICustomerInfoService>()},
                                  {typeof(PurchaseOrderBillInfo), ClassFactory.GetInstance<IPurchaseOrderService>()},
                                  {typeof(SaleOrderBillInfo), ClassFactory.GetInstance<ISaleOrderService>()},
                                  {typeof(Entity.Warehouse.EnterWarehouseBillInfo), ClassFactory.GetInstance<IEnterWarehouseBillInfoService>()},
                                  {typeof(Entity.Warehouse.OutWarehouseBillInfo), ClassFactory.GetInstance<IOutWarehouseBillInfoService>()},
                                  {typeof(Entity.Warehouse.CheckWarehouseBillInfo), ClassFactory.GetInstance<ICheckWarehouseBillInfoService>()}
                              };
            // Keys must match ServiceMap's. A manager whose type has no service entry throws
            // KeyNotFoundException while being constructed.
            _mangerMap = new Dictionary<Type, ICacheManager<Quabevo.Data.Entity.Entity>>()
                             {
                                  {typeof(ProdInfo), new CacheManager<ProdInfo>()},
                                  {typeof(SupplierInfo), new CacheManager<SupplierInfo>()},
                                  {typeof(CustomerInfo), new CacheManager<CustomerInfo>()},
                                  {typeof(PurchaseOrderBillInfo), new CacheManager<PurchaseOrderBillInfo>()},
                                  {typeof(SaleOrderBillInfo), new CacheManager<SaleOrderBillInfo>()},
                                  {typeof(Entity.Warehouse.EnterWarehouseBillInfo), new CacheManager<Entity.Warehouse.EnterWarehouseBillInfo>()},
                                  {typeof(Entity.Warehouse.OutWarehouseBillInfo), new CacheManager<Entity.Warehouse.OutWarehouseBillInfo>()},
                                  {typeof(Entity.Warehouse.CheckWarehouseBillInfo), new CacheManager<Entity.Warehouse.CheckWarehouseBillInfo>()}
                              };
        }
    }
}
