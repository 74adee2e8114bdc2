/*
 * Stores key/value settings grouped by module. Rows are matched on the Module column against the
 * MixParamModule name from ToString(). SaveParam(module, key, value) updates the row for that
 * module and key, or inserts one if none is found.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Repository.Base;

namespace Quabevo.Data.Repository
{
    public class MixParamRepository : Respository<MixParam>, IMixParamRepository
    {
        /// <summary>
        /// Returns the module's first row without looking at Key. This is useful when a module
        /// holds a single setting.
        /// </summary>
        public MixParam GetParam(MixParamModule module)
        {
            MixParam result = (from r in GetListByCondition(x => x.Module, module.ToString())
                                select r).FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Loads all of the module's rows and filters by key in memory. The comparison is
        /// case-sensitive and ordinal, so "Key" and "key" are different settings.
        /// </summary>
        public MixParam GetParam(MixParamModule module,string key)
        {
            return (from r in GetParamsByModule(module)
                    where r.Key == key
                    select r).FirstOrDefault();
        }

        private IEnumerable<MixParam> GetParamsByModule(MixParamModule module)
        {
            return GetListByCondition(x => x.Module, module.ToString());
        }

        public void SaveParam(MixParam info)
        {
            // Id 0 means the row has never been saved.
            if (info.Id == 0)
                Add(info);
            else
                Modify(info);
        }

        /// <summary>
        /// This upsert relies on GetParam(module, key) for the lookup. If no row is found, a new
        /// one is added; otherwise the found row is overwritten with the given values.
        /// </summary>
        public void SaveParam(MixParamModule module,string key,string value)
        {
            MixParam info = GetParam(module,key);
            if (info == null)
            {
                MixParam item = new MixParam() { ModuleType = module, Key = key, Value = value };
                Add(item);
            }
            else
            {
                info.ModuleType = module;
                info.Key = key;
                info.Value = value;
                Modify(info);
            }
        }
    }
}
