/*
 * Reads and writes bill product lines in BILL_PROD_INFO through the generic Respository base.
 * Every read skips rows flagged IsDeleted, while insert and update hand the entity to the base
 * class's Add and Modify.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using System.Linq;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 单据信息接口实现
    /// </summary>
    public class ProdInfoOfBillRepository : Respository<ProdInfoOfBill>, IProdInfoOfBillRepository
    {
        public ProdInfoOfBillRepository()
        {

        }

        //根据主键获取单据信息
        public ProdInfoOfBill GetProdInfoOfBill(int ID)
        {
            // SingleOrDefault gives null when no undeleted row has this ID and throws if more than
            // one does.
            return this.GetList("select * from BILL_PROD_INFO where IsDeleted=0 and ID=@ID", new { ID }).SingleOrDefault();
        }

        //根据单号获取单据信息
        public IEnumerable<ProdInfoOfBill> GetList(string billNo)
        {
            // The two-argument GetList call resolves to the base class overload, not to this
            // method.
            return this.GetList("select * from BILL_PROD_INFO where FK_BILL_NO=@billNo and IsDeleted=0", new { billNo });
        }

        //获取商品列表
        public IEnumerable<ProdInfoOfBill> GetProdInfoList()
        {
            // Grouping by ProdName keeps one row per product name; which row supplies the other
            // columns is left to the database.
            return this.GetList<ProdInfoOfBill>("select distinct * from BILL_PROD_INFO where IsDeleted=0 group by ProdName");
        }

        //添加一个单据商品信息
        public object InsertProdInfoOfBill(ProdInfoOfBill _prodInfoOfBill)
        {
            return this.Add(_prodInfoOfBill);
        }

        //更新一个发货单商品信息
        public void UpdateProdInfoOfBill(ProdInfoOfBill _prodInfoOfBill)
        {
            this.Modify(_prodInfoOfBill);
        }
    }
}
