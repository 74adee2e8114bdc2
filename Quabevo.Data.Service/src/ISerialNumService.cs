namespace Quabevo.Data.Service
{
    using Quabevo.Data.Entity;

    /// <summary>
    /// Generates and checks bill numbers for each module.
    /// </summary>
    public interface ISerialNumService
    {
        /// <summary>
        /// 根据数据库中数据，初始化流水号设置
        /// </summary>
        void InitSerialNumSetting();
        /// <summary>
        /// 获取指定模块的主键号
        /// </summary>
        /// <param name="module"></param>
        /// <returns></returns>
        string GetPrimaryNo(SystemModule module);

        /// <summary>
        /// 获取指定模块的客户编号
        /// </summary>
        /// <param name="module">单据类型</param>
        /// <param name="billDate">创建日期</param>
        /// <returns></returns>
        string GetCustomNo(SystemModule module, System.DateTime billDate);
        /// <summary>
        /// 获取导入时的序列号（仅限于主键号设置OrderByDateDesc时有效）
        /// </summary>
        /// <returns></returns>
        string GetPrimaryNoForImport(SystemModule module, System.DateTime today, int serialNo);

        /// <summary>
        /// Current highest serial number for the module and day. Import continues from it.
        /// </summary>
        int GetCurrentMaxPrimarySerialNoForImport(SystemModule module, System.DateTime today);
        /// <summary>
        /// 判断主键号是否已经存在
        /// </summary>
        /// <param name="module"></param>
        /// <param name="primaryNo"></param>
        /// <returns></returns>
        bool IsExistPrimaryNo(SystemModule module, string primaryNo);
    }
}
