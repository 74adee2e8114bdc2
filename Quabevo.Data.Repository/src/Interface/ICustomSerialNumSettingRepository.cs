/*
 * Declares read and save of a CustomSerialNumSetting per SystemModule, plus an int count.
 */
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    public interface ICustomSerialNumSettingRepository
    {
        CustomSerialNumSetting GetSetting(SystemModule module);

        int GetCount();

        void SaveSetting(CustomSerialNumSetting entity);
    }
}
