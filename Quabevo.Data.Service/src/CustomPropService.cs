/*
 * Reads and saves custom property entries, the user-defined names set for products, suppliers,
 * customers and other CustomPropType modules. Each read reloads every entry from the repository
 * into the _customPropInfos field and then filters it by ModuleType, so the field holds the result
 * of the latest GetList call. GetList(moduleType) also pads a module's list with blank entries up
 * to CustomPropInfo.GetCount. Writes go through SaveCustomPropInfo, which SaveInfo or SaveInfos
 * wraps in a UnitOfWork.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service.Interface;

namespace Quabevo.Data.Service
{
    public class CustomPropService : ICustomPropService
    {
        /// <summary>
        /// Overwritten by every GetList call and read right after it. Every reader reloads first,
        /// so the field does not serve stale data between calls.
        /// </summary>
        private IList<CustomPropInfo> _customPropInfos;

        private readonly ICustomPropRepository _customPropRepository;

        public CustomPropService(ICustomPropRepository customPropRepository)
        {
            _customPropRepository = customPropRepository;
        }

        /// <summary>
        /// 为单据详情准备数据，需要按顺序来
        /// </summary>
        public IList<CustomPropInfo> GetList()
        {
             _customPropInfos = _customPropRepository.GetList();
            return _customPropInfos;
        }

        /// <summary>
        /// The check compares the count of this module's entries. When it is below
        /// GetCount(moduleType), the stored entries are kept and blank entries for the module are
        /// added up to that count. For example, 2 stored rows with a module count of 3 give the 2
        /// rows and 1 blank entry.
        /// </summary>
        public IList<CustomPropInfo> GetList(CustomPropType moduleType)
        {
            // Refreshes _customPropInfos from the repository before filtering.
            GetList();
            var results = _customPropInfos.Where(x => x.ModuleType == moduleType).ToList();
            // A module with as many stored rows as its count, or more, returns all of them;
            // nothing is cut off.
            if (results.Count >= CustomPropInfo.GetCount(moduleType))
            {
                return results;
            }
            var newResult = new List<CustomPropInfo>(results);
            for (var i = results.Count; i < CustomPropInfo.GetCount(moduleType); i++)
            {
                // Blank entries carry only ModuleType, so they have no stored row behind them
                // until saved.
                newResult.Add(new CustomPropInfo {ModuleType = moduleType});
            }
            return newResult;
        }

        /// <summary>
        /// 商品设置的自定义名字
        /// </summary>
        public IList<CustomPropInfo> ProdCustomPropInfos
        {
            get
            {
                // Each read of this property queries the repository again and returns a new
                // filtered list; the two properties below work the same way.
                GetList();
                return _customPropInfos.Where(x => x.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
            }
        }

        /// <summary>
        /// 供应商设置的自定义名字
        /// </summary>
        public IList<CustomPropInfo> SupplierCustomPropInfos
        {
            get
            {
                GetList();
                return _customPropInfos.Where(x => x.ModuleType == CustomPropType.SupplierCustomPropInfo).ToList();
            }
        }

        /// <summary>
        /// 客户设置的自定义名字
        /// </summary>
        public IList<CustomPropInfo> CustomerCustomPropInfos
        {
            get
            {
                GetList();
                return _customPropInfos.Where(x => x.ModuleType == CustomPropType.CustomerCustomPropInfo).ToList();
            }
        }

       


        /// <summary>
        /// 通过自己的唯一ID
        /// </summary>
        public CustomPropInfo GetMirror(long Id)
        {
            return _customPropRepository.GetMirror(Id);
        }

        public bool IsSameName(CustomPropInfo info)
        {
            return _customPropRepository.IsSameName(info);
        }


        public void Delete(CustomPropInfo info, System.Tuple<string, string> table = null)
        {
            using (var unitWork = new UnitOfWork())
            {
                // table is passed through to the repository unchanged and is null by default.
                _customPropRepository.Delete(info, table);

                unitWork.Complete();
            }
        }


        public void SaveInfo(CustomPropInfo info)
        {
            using (var unitWork = new UnitOfWork())
            {
                SaveCustomPropInfo(info);
                unitWork.Complete();
            }
        }

        /// <summary>
        /// 供设置界面使用
        /// </summary>
        public void SaveInfos(IList<CustomPropInfo> infos)
        {
            // One unit of work covers every entry, so Complete runs only after all the saves
            // return.
            using (var unitWork = new UnitOfWork())
            {
                foreach (var info in infos)
                {
                    SaveCustomPropInfo(info);
                }
                unitWork.Complete();
            }
        }

        /// <summary>
        /// Opens no unit of work itself. SaveInfo and SaveInfos provide one, but a direct caller
        /// gets none from this method.
        /// </summary>
        public void SaveCustomPropInfo(CustomPropInfo info)
        {
            _customPropRepository.SaveInfo(info);
        }
    }
}
