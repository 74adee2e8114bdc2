/*
 * Handles inquiry product lines split across BILL_PROD_INFO and the BILL_PROD_INFO_OF_INQUIRE
 * extension row, which shares the same Id and holds QuabevoProdId. Insert adds the base row
 * through AddEx, and the callback writes the extension row on the connection and transaction it
 * receives. Update writes the extension row first and then modifies the base row. Delete only
 * flags the base row, so the extension row stays.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public class ProdInfoOfInquireRepository : Respository<ProdInfoOfInquire>,IProdInfoOfInquireRepository
    {
        public ProdInfoOfInquireRepository()
        {
        }        

        /// <summary>
        /// 获取询价单商品信息
        /// </summary>
        /// <param name="billNo"></param>
        /// <returns></returns>
        public List<ProdInfoOfInquire> GetProdInfoOfBills(string billNo)
        {
            return GetList(@"SELECT t.*,r.[QuabevoProdId] FROM bill_prod_info t 
                                    LEFT JOIN BILL_PROD_INFO_OF_INQUIRE r ON r.[id] = t.[id]  
                                    WHERE  t.fk_bill_no = @BillNo AND t.isdeleted = 0 ", new {BillNo= billNo }).ToList();
        }

        public void DeleteProdInfoOfBill(ProdInfoOfInquire item)
        {
            item.IsDeleted = true;
            this.Modify(item);
        }

        public void InsertProdInfoOfBill(ProdInfoOfInquire item)
        {
            // The default type makes the row match the 'ProdInfoOfInquire' filters in
            // GetSimpleList and the inquiry view query.
            if (string.IsNullOrEmpty(item.PROD_TYPE))
            {
                item.PROD_TYPE = "ProdInfoOfInquire";
            }
            // The extension row is written only when the entity passed to the callback has a
            // positive Id.
            this.AddEx(item, (billInfo, conn, tran) =>
            {
                //内部交给相应的业务处理
                SaveExtendProdInfo(billInfo, Interface.Receiver.DBType.Insert, conn, tran);
            });
        }

        public void UpdateProdInfoOfBill(ProdInfoOfInquire item)
        {

            // A SQL UPDATE changes nothing when no extension row exists, because there is no
            // insert fallback.
            SaveExtendProdInfo(item, Interface.Receiver.DBType.Update);
            this.Modify(item);
        }

        private void SaveExtendProdInfo(ProdInfoOfInquire item, Interface.Receiver.DBType dbType, System.Data.IDbConnection conn = null, System.Data.IDbTransaction tran = null)
        {

            // Entities without a positive Id are skipped silently.
            if (item.Id <= 0)
            {
                return;
            }
            string strQuabevoProdId;
            // Values are formatted straight into the SQL text. Example: Id 7 with a null
            // QuabevoProdId gives values(7,null).
            if (item.QuabevoProdId == null)
            {
                strQuabevoProdId = "null";
            }
            else
            {
                strQuabevoProdId = item.QuabevoProdId.ToString();
            }

            switch (dbType)
            {
                case Interface.Receiver.DBType.Insert:
                    this.ExecuteEx(string.Format("insert into BILL_PROD_INFO_OF_INQUIRE (Id,QuabevoProdId) values({0},{1}) ", item.Id, strQuabevoProdId), conn, tran);

                    break;
                case Interface.Receiver.DBType.Update:
                    // Update and Delete run through Execute and do not use any conn or tran that
                    // were passed in.
                    this.Execute(string.Format("update BILL_PROD_INFO_OF_INQUIRE set QuabevoProdId={1} where Id={0}", item.Id, strQuabevoProdId));
                    break;
                case Interface.Receiver.DBType.Delete:
                    this.Execute(string.Format("delete from BILL_PROD_INFO_OF_INQUIRE where Id ={0}", item.Id));
                    break;
                default:
                    break;
            }
        }

        public IEnumerable<ProdInfoOfInquire> GetSimpleList()
        {
            // Only three columns are selected, so other properties keep their defaults.
            return GetList("select [fk_bill_no],[prodcustomno],[prodname] from bill_prod_info where Isdeleted = 0 and [prod_type] ='ProdInfoOfInquire'").ToList();
        }
    }
}
