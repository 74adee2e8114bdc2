/*
 * Carries what finishing or cascade-deleting a stock-check bill produced: an entry bill, an exit
 * bill and the warehouse records they touched.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.Warehouse;

namespace Quabevo.Data.Service
{
    public class CheckBillAffectObject
    {
        public CheckBillAffectObject()
        {
            WarehouseInfos=new List<WarehouseInfo>();
        }
        public EnterWarehouseBillInfo EnterWarehouseBillInfo { get; set; }
        public OutWarehouseBillInfo OutWarehouseBillInfo { get; set; }

        public List<WarehouseInfo> WarehouseInfos { get; set; }
    }
}
