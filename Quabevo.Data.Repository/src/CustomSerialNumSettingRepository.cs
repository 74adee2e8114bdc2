/*
 * Stores one custom serial-number setting per system module, found by the module's enum name.
 * SaveSetting inserts when the entity has no Id yet and updates otherwise.
 */
using System.Linq;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Entity;
using Quabevo.Core.DapperWrapper;

namespace Quabevo.Data.Repository
{
    public class CustomSerialNumSettingRepository : Respository<CustomSerialNumSetting>, ICustomSerialNumSettingRepository
    {

        /// <summary>
        /// 获取自定义编码设置实体
        /// </summary>
        /// <param name="module"></param>
        /// <returns></returns>
        public CustomSerialNumSetting GetSetting(SystemModule module)
        {
            // Module is stored as the enum name text; returns the first match or null when the
            // module has no setting.
            return this.GetListByCondition<CustomSerialNumSetting>(x => x.Module, module.ToString()).FirstOrDefault();
        }

        /// <summary>
        /// 获取自定义编码设置实体数
        /// </summary>
        /// <returns></returns>
        public int GetCount()
        {
            return this.GetRowCount();
        }

        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="entity"></param>
        public void SaveSetting(CustomSerialNumSetting entity)
        {
            // Id 0 means a setting not yet stored, so it is added; otherwise the existing row is
            // modified.
            if (entity.Id == 0)
                this.Add(entity);
            else
                this.Modify(entity);
        }
    }
}
