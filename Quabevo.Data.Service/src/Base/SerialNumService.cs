/*
 * Builds bill numbers of the form prefix-date-sequence for each SystemModule, in two kinds: a
 * primary number with a fixed module prefix and a yyyyMMdd date, and a custom number whose prefix
 * and date format come from per-module settings. Each generator asks the repository for stored
 * numbers matching a filter that ends in '%', strips the known prefix and date from each, takes
 * the largest sequence and adds one. It then throws if the repository already holds the result.
 * GetCustomNo reads ModuleConfig.CustomSerialNumSetting, which InitSerialNumSetting fills for four
 * modules.
 */
using System;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;

namespace Quabevo.Data.Service.Base
{
    /// <summary>
    /// 单据编码的管理器
    /// </summary>
    public class SerialNumService : ISerialNumService
    {
        #region Fields

        /// <summary>
        /// 手机生成的编码的后缀
        /// </summary>
        private const char MobileSuffix = 'M';

        /// <summary>
        /// The only state the service keeps; every maximum lookup and existence check goes through
        /// it.
        /// </summary>
        private readonly ISerialNumRepository _repository;

        #endregion

        #region Constructor

        /// <summary>
        /// The settings service passed here is not stored; InitSerialNumSetting resolves its own
        /// instance from ClassFactory.
        /// </summary>
        public SerialNumService(ISerialNumRepository repository,ICustomSerialNumSettingService settingService)
        {
            _repository = repository;
        }

        #endregion

        #region ISerialNumService 成员

        public void InitSerialNumSetting()
        {
            var customSerialNumSettingService = ClassFactory.GetInstance<ICustomSerialNumSettingService>();
            // GetCustomNo indexes this dictionary by module, so only these four modules get an
            // entry from this method.
            ModuleConfig.CustomSerialNumSetting[SystemModule.ProdPurchaseOrderBill]
                = customSerialNumSettingService.GetSettingOrDefault(SystemModule.ProdPurchaseOrderBill);
            ModuleConfig.CustomSerialNumSetting[SystemModule.ProdEnterWarehouseBill]
                = customSerialNumSettingService.GetSettingOrDefault(SystemModule.ProdEnterWarehouseBill);
            ModuleConfig.CustomSerialNumSetting[SystemModule.ProdSaleOrderBill]
               = customSerialNumSettingService.GetSettingOrDefault(SystemModule.ProdSaleOrderBill);
            ModuleConfig.CustomSerialNumSetting[SystemModule.ProdOutWarehouseBill]
               = customSerialNumSettingService.GetSettingOrDefault(SystemModule.ProdOutWarehouseBill);
        }

        /// <summary>
        /// 获取下一个自动编号。
        /// </summary>
        /// <param name="module">要获取生成编码的模块。</param>
        /// <returns></returns>
        public string GetPrimaryNo(SystemModule module)
        {
            // Today is read once, so the lookup date and the formatted date are the same day even
            // if midnight passes during the call.
            var today = DateTime.Today;
            var prefix = ModuleConfig.SerialNumDefaultPrefix[module];
            var currentMaxSerialNo = GetCurrentMaxPrimarySerialNo(module, today);
            // Example: if the day's stored numbers end in 0007 and 0012M, the maximum is 12 and
            // the result ends in -0013. D4 pads to four digits but does not cut longer values, so
            // 10000 stays five digits.
            var nextSerialNo = currentMaxSerialNo + 1;
            var newPrimaryNo = string.Format("{0}-{1}-{2}", prefix, today.ToString("yyyyMMdd"), nextSerialNo.ToString("D4"));

            // A stored match throws instead of returning a duplicate; the number is only checked
            // here, not saved.
            if (IsExistPrimaryNo(module, newPrimaryNo))
            {
                throw new Exception("系统编号重复。");
            }

            return newPrimaryNo;
        }

        /// <summary>
        /// The caller supplies the date and the sequence, so no maximum lookup happens here;
        /// GetCurrentMaxPrimarySerialNoForImport exposes that maximum for a chosen date.
        /// </summary>
        public string GetPrimaryNoForImport(SystemModule module, DateTime date, int serialNo)
        {
            var prefix = ModuleConfig.SerialNumDefaultPrefix[module];
            var newPrimaryNo = string.Format("{0}-{1}-{2}", prefix, date.ToString("yyyyMMdd"), serialNo.ToString("D4"));
           
            if (IsExistPrimaryNo(module, newPrimaryNo))
            {
                throw new Exception("系统编号重复。");
            }
            return newPrimaryNo;
        }
        public int GetCurrentMaxPrimarySerialNoForImport(SystemModule module, DateTime date)
        {
            return GetCurrentMaxPrimarySerialNo(module, date);
        }

        public bool IsExistPrimaryNo(SystemModule module, string primaryNo)
        {
            return _repository.IsExistPrimaryNo(module, primaryNo);
        }

        public string GetCustomNo(SystemModule module, DateTime billDate)
        {
            var customSetting = ModuleConfig.CustomSerialNumSetting[module];
            // GetBeginDate maps the bill date to the date used for the maximum lookup, while the
            // Midfix format string decides how the date part of the number is written.
            var beginDate = customSetting.GetBeginDate(billDate);
            var currentMaxSerialNo = GetCurrentMaxCustomSerialNo(module, beginDate);
            var nextSerialNo = currentMaxSerialNo + 1;
            var customNo = string.Format("{0}-{1}-{2}",
                customSetting.Prefix, billDate.ToString(customSetting.Midfix), nextSerialNo.ToString("D4"));

            if (IsExistCustomNo(module, customNo))
            {
                throw new Exception("自定义编号重复。");
            }

            return customNo;
        }

        #endregion

        #region Private Methods

        private int GetCurrentMaxPrimarySerialNo(SystemModule module, DateTime date)
        {
            string prefix = ModuleConfig.SerialNumDefaultPrefix[module];
            // For prefix P the filter is P-yyyyMMdd-%, with '%' standing for the sequence part.
            string nofilter = string.Format("{0}-{1}-{2}", prefix, date.ToString("yyyyMMdd"), "%");
            var nos = _repository.GetMaxPrimaryNos(module, nofilter);

            // No numbers for the day gives 0, so the first number of the day ends in 0001.
            if (nos.Count == 0)
            {
                return 0;
            }

            var replace = string.Format("{0}-{1}-", prefix, date.ToString("yyyyMMdd"));
            // The prefix-date head is removed from each number, which is then uppercased and has
            // 'M' trimmed from both ends before parsing, so '0012m' and '0012M' both read as 12. A
            // remainder that is still not numeric makes int.Parse throw.
            var result = nos.Select(r => int.Parse(r.Replace(replace, "").ToUpper().Trim(MobileSuffix))).Max();

            return result;
        }
        private int GetCurrentMaxCustomSerialNo(SystemModule module, DateTime billDate)
        {
            var customSetting = ModuleConfig.CustomSerialNumSetting[module];
            var nofilter = string.Format("{0}-{1}-{2}",
                                         customSetting.Prefix, billDate.ToString(customSetting.Midfix), "%");
            var nos = _repository.GetMaxCustomNos(module, nofilter);

            if (nos.Count == 0)
            {
                return 0;
            }

            var replace = string.Format("{0}-{1}-", customSetting.Prefix, billDate.ToString(customSetting.Midfix));
            // Same parsing as the primary case, with the setting's Prefix and the Midfix-formatted
            // date as the head to remove.
            return nos.Select(r => int.Parse(r.Replace(replace, "").ToUpper().Trim(MobileSuffix))).Max();
        }
        /// <summary>
        /// 检查自定义编号是否已存在。
        /// </summary>
        /// <param name="module">模块,参见SerialNumModule</param>
        /// <param name="primaryNo">自定义编号</param>
        /// <returns>
        /// <c>true</c> 自定义编号已存在;
        /// <c>false</c> 自定义编号可以使用
        /// </returns>
        private bool IsExistCustomNo(SystemModule module, string primaryNo)
        {
            return _repository.IsExistCustomNo(module, primaryNo);
        }
        #endregion
    }
}
