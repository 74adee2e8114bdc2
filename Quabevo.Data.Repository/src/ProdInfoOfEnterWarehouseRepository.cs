using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// Stores the product lines of inbound bills, which are kept in bill_prod_info with prod_type
    /// 'ProdInfoOfEnterWarehouse'.
    /// </summary>
    public class ProdInfoOfEnterWarehouseRepository : Respository<ProdInfoOfEnterWarehouse>, IProdInfoOfEnterWarehouseRepository
    {
        /// <summary>
        /// 找到单据已记录的产品列表
        /// </summary>
        /// <param name="billNo"></param>
        /// <returns></returns>
        public List<ProdInfoOfEnterWarehouse> GetProdInfoOfEnterWarehouseBills(string billNo)
        {
            return GetListByCondition<ProdInfoOfEnterWarehouse>("FK_BILL_NO", billNo).ToList();
        }



        /// <summary>
        /// 产品最近的入仓单价
        /// </summary>
        /// <param name="prodNo"></param>
        /// <param name="exceptBillNo"></param>
        /// <returns></returns>
        public decimal? GetProdLatestEnterWarehousePrice(string prodNo, string exceptBillNo)
        {
            // Skipping exceptBillNo keeps the bill being edited from supplying its own price. The
            // latest other inbound bill is chosen by EnterDate and then Id, and within it the line
            // with the highest Id.
            string sql = @"select q.UnitPrice
from bill_prod_info q
where q.FK_BILL_NO in (
		select p.BillNo
		from BILL_ENTERWAREHOUSE p
		where p.BillNo in (
				select t.FK_BILL_NO
				from bill_prod_info t
				where t.prod_type = 'ProdInfoOfEnterWarehouse'
                    and t.IsDeleted = 0
					and t.ProdNo = :prodNo
					and t.FK_BILL_NO != :exceptBillNo
				)
			and p.IsDeleted = 0
		order by p.EnterDate desc, p.Id desc 
        limit 0,1)
	and q.prod_type = 'ProdInfoOfEnterWarehouse'
    and q.IsDeleted = 0
	and q.ProdNo = :prodNo
order by q.Id desc
limit 0,1";
            // The scalar is read as a decimal. What is returned when no row matches depends on
            // GetDataByScalar.
            return GetDataByScalar<decimal>(sql, new { prodNo = prodNo, exceptBillNo = exceptBillNo });
        }

        /// <summary>
        /// 删除产品
        /// </summary>
        /// <param name="item"></param>
        public void DeleteprodInfoOfEnterWarehouse(ProdInfoOfEnterWarehouse item)
        {
            Remove(item);
        }

        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="item"></param>
        public void InsertProdInfoOfEnterWarehouse(ProdInfoOfEnterWarehouse item)
        {
            Add(item);
        }

        /// <summary>
        /// 更新产品
        /// </summary>
        /// <param name="item"></param>
        public void UpdateProdInfoOfEnterWarehouse(ProdInfoOfEnterWarehouse item)
        {
            Modify(item);
        }

        /// <summary>
        /// 待生成的入仓产品
        /// </summary>
        /// <returns></returns>
        public IList<ProdInfoOfEnterWarehouse> GetProdsOfReceverToEnter()
        {
            // Rows are matched on a shared Id between bill_prod_info and
            // bill_prod_info_of_receiver. Open quantity is received minus entered; for example, 10
            // received and 4 entered gives 6. When several inbound lines match one receiver line,
            // their quantities are summed first, producing one row.
            // Quantity is cast to text. Demo and handled receivers are excluded.
            string sql = @"select FK_BILL_NO,ProdNo,ProdName,ProdCustomNo,DescItem,Unit,UnitPrice,DeductAmount,Remarks,cast((RECEIVERQuantity-ifnull(EnterQuantity,0)) as varchar) Quantity from 
                        (
	                        select a.*,b.[ActualReceivedQuantity] RECEIVERQuantity  
	                        from  bill_prod_info a
	                        inner join bill_prod_info_of_receiver b on a.id=b.id
	                        inner join BILL_RECEIVER c on a.FK_BILL_NO=c.BillNo
	                        where  c.[isdeleted] = 0 and a.isdeleted=0 and ifnull(c.[isDemo],0)=0 and ifnull(c.[Handled],0)=0
                        ) Prod_RECEIVER
                        LEFT JOIN 
                        (
	                        select a.[ProdNo] EnterProdNo,b.[FK_RECEIVER_BILL_NO] RECEIVERBILLNO,sum(a.[Quantity]) EnterQuantity  
	                        from  bill_prod_info a
	                        inner  join  BILL_ENTERWAREHOUSE b on a.[FK_BILL_NO]=b.[BillNo] and b.[isdeleted] = 0 and ifnull(b.[isDemo],0)=0
	                        where a.[isdeleted] = 0 and a.[PROD_TYPE]='ProdInfoOfEnterWarehouse' and a.isdeleted=0 and ifnull(b.FK_RECEIVER_BILL_NO,'')>''
	                        group by a.[ProdNo],b.[FK_RECEIVER_BILL_NO]
                        ) Prod_Enter
                        on Prod_RECEIVER.FK_BILL_NO=Prod_Enter.RECEIVERBILLNO  and Prod_RECEIVER.[ProdNo]=Prod_Enter.[EnterProdNo]
                        where (RECEIVERQuantity-ifnull(EnterQuantity,0)) >0";
            return GetList<ProdInfoOfEnterWarehouse>(sql).ToList();
        }

    }
}
