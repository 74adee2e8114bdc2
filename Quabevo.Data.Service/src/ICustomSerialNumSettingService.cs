namespace Quabevo.Data.Service
{
    using Quabevo.Data.Entity;

    /// <summary>
    /// Service for the custom numbering settings of each module.
    /// </summary>
    public interface ICustomSerialNumSettingService
    {
        /// <summary>
        /// 获取指定模块的设置，如果没有设置，那么返回系统默认设置
        /// </summary>
        /// <param name="module"></param>
        /// <returns></returns>
        CustomSerialNumSetting GetSettingOrDefault(SystemModule module);
        /// <summary>
        /// 判断前缀是否存在
        /// </summary>
        /// <returns></returns>
        bool IsSetted();

        /// <summary>
        /// Stores the numbering setting. It is read back through GetSettingOrDefault.
        /// </summary>
        void SaveSetting(CustomSerialNumSetting info);
    }
}
