using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface.Receiver
{
    /// <summary>
    /// 数据操作类型
    /// </summary>
    public enum DBType
    {
        /// <summary>
        /// Marks a pending change to a receiver product line as a row to add, change or remove.
        /// </summary>
        Insert,
        Update,
        Delete
    };

    /// <summary>
    /// Product lines of receiver bills, keyed by bill number, with separate insert, update and
    /// delete calls.
    /// </summary>
    public interface IProdInfoOfReceiverRepository
    {
        /// <summary>
        /// 返回某单据下的货物信息列表
        /// </summary>
        /// <param name="billNo"></param>
        List<ProdInfoOfReceiverBillInfo> GetProdInfoOfReceivers(string billNo);

        /// <summary>
        /// 删除相应的收货信息实体
        /// </summary>
        /// <param name="item">数据实体</param>
        void DeleteprodInfoOfReceiver(ProdInfoOfReceiverBillInfo item);

        /// <summary>
        /// 添加货物信息
        /// </summary>
        /// <param name="item">数据实体</param>
        void InsertProdInfoOfReceiver(ProdInfoOfReceiverBillInfo item);

        /// <summary>
        ///  更新货物信息
        /// </summary>
        /// <param name="item"></param>
        void UpdateProdInfoOfReceiver(ProdInfoOfReceiverBillInfo item);
    }
}
