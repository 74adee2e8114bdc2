using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public interface IProdInfoOfBillRepository
    {
        /// <summary>
        /// 读取商品列表
        /// </summary>
        /// <returns>商品列表</returns>
        IEnumerable<ProdInfoOfBill> GetList(string billNo);
        /// <summary>
        /// 插入商品
        /// </summary>
        /// <param name="_prodInfoOfBill">商品列表</param>
        object InsertProdInfoOfBill(ProdInfoOfBill _prodInfoOfBill);

        /// <summary>
        /// 更新商品
        /// </summary>
        /// <param name="_prodInfoOfBill">商品列表</param>
        void UpdateProdInfoOfBill(ProdInfoOfBill _prodInfoOfBill);

        /// <summary>
        /// 读取商品
        /// </summary>
        /// <param name="ID">商品ID</param>
        /// <returns>商品</returns>
        ProdInfoOfBill GetProdInfoOfBill(int ID);

        /// <summary>
        /// 读取商品列表
        /// </summary>
        /// <returns>商品列表</returns>
        IEnumerable<ProdInfoOfBill> GetProdInfoList();

    }
}
