/*
 * Reads and writes single settings stored as MixParam rows, each addressed by a module and a
 * string key, with a string value. Getters fall back to a default when the row is missing.
 * GetDbGuid is the exception: on first call it creates and saves a new GUID, so later calls return
 * that same value. CheckWarehouseSetting converts itself to and from a MixParam.
 */
using System;

using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;

namespace Quabevo.Data.Service
{
    public class MixParamService : IMixParamService
    {
        private readonly IMixParamRepository _mixParamRepository;

        public MixParamService(IMixParamRepository mixParamRepository)
        {
            _mixParamRepository = mixParamRepository;
        }

        #region IMixParamService 成员

        public string GetDbGuid()
        {
            string key = "GUID";
            var mixParam = _mixParamRepository.GetParam(MixParamModule.SysDbGuid, key);
            
            if(mixParam != null)
            {
                return mixParam.Value;
            }
            else
            {
                var newMixParam = new MixParam
                    {
                        Key = key, 
                        Value = Guid.NewGuid().ToString(),
                        ModuleType = MixParamModule.SysDbGuid
                    };
                _mixParamRepository.SaveParam(newMixParam);

                return newMixParam.Value;
            }
        }

        public long GetOrderDay()
        {
           // A missing or non-numeric value gives 3.
           return GetLongParam(MixParamModule.SysParam, "OrderDay", 3);
        }

        public void SetOrderDay(long days)
        {
            _mixParamRepository.SaveParam(MixParamModule.SysParam, "OrderDay", days.ToString());
        }

        public CheckWarehouseSetting GetCheckWareSetting()
        {
            var mixSetting = _mixParamRepository.GetParam(MixParamModule.CheckWarehouseSetting);
            if (mixSetting == null) return null;

            var setting = new CheckWarehouseSetting();
            setting.FromMixParam(mixSetting);
            return setting;
        }

        public void SaveCheckWareSetting(CheckWarehouseSetting setting)
        {
            var mixSetting = setting.ToMixParam();
            _mixParamRepository.SaveParam(mixSetting);
        }

        private long GetLongParam( MixParamModule module, string key, long defaultValue)
        {
            var mixParam = _mixParamRepository.GetParam(module, key);

            if(mixParam == null)
            {
                return defaultValue;
            }

            int value;
            // The value is parsed as int, so a stored number outside int range falls back to the
            // default like non-numeric text does.
            if (int.TryParse(mixParam.Value, out value))
            {
                return value;
            }

            return defaultValue;
        }

        public bool IsProdPriceManualUpdate()
        {
            var key = "IsManual";
            var mixParam = _mixParamRepository.GetParam(MixParamModule.IsManualUpdateProdPrice, key);
            if(mixParam == null)
            {
                return false;
            }
            else
            {
                // bool.ToString writes 'True' or 'False', which matches SetProdPriceManualUpdate.
                // The comparison is case-sensitive, so any other text reads as false.
                return mixParam.Value == "True";
            }
        }

        public void SetProdPriceManualUpdate(bool isManual)
        {
            var mixParam = new MixParam
            {
                ModuleType = MixParamModule.IsManualUpdateProdPrice,
                Key = "IsManual",
                Value = isManual.ToString()
            };
            _mixParamRepository.SaveParam(mixParam.ModuleType, mixParam.Key, mixParam.Value);
        }

        #endregion
    }
}
