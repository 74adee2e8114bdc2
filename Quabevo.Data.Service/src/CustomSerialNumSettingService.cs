/*
 * Reads of the custom serial number setting fall back to a per-module default when the repository
 * has none stored. Saves normalize the prefix, write through the repository, and then refresh the
 * module's entry in the shared ModuleConfig.CustomSerialNumSetting table so later readers see the
 * new setting.
 */
using System;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service.Interface;

namespace Quabevo.Data.Service
{
    public class CustomSerialNumSettingService : ICustomSerialNumSettingService
    {
        private readonly ICustomSerialNumSettingRepository _repository;

        public CustomSerialNumSettingService(ICustomSerialNumSettingRepository repository)
        {
            _repository = repository;
        }
        #region ICustomSerialNumSettingService 成员

        public CustomSerialNumSetting GetSettingOrDefault(SystemModule module)
        {
            var setting = _repository.GetSetting(module);
            if (setting != null)
            {
                return setting;
            }

            return CustomSerialNumSetting.GetDefault(module); ;
        }

        public bool IsSetted()
        {
            return _repository.GetCount() != 0;
        }

        public void SaveSetting(CustomSerialNumSetting entity)
        {
            // Prefix must not be null, because Trim is called on it directly; for example " ab "
            // is stored as "AB".
            entity.Prefix = entity.Prefix.Trim().ToUpper();
            _repository.SaveSetting(entity);

            // This runs only after the repository save returns, so a save that throws leaves the
            // shared entry unchanged.
            ModuleConfig.CustomSerialNumSetting[entity.ModuleType] = entity;
        }
        #endregion
    }
}
