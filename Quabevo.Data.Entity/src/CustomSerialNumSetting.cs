/*
 * Stores one module's bill serial-number setting: a prefix and a midfix that names a date format.
 * The module is kept as a string behind the parsed ModuleType. GetDefault builds a setting from
 * the module's configured prefix and the default date format. GetBeginDate uses the midfix to find
 * where the current numbering period starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    // 单据编号自定义设置
    public class CustomSerialNumSetting : NotifyEntity
    {
        /// <summary>
        /// A new list is built on every read, so Item2 always shows today's date in that format.
        /// Item1 is the format name itself, and GetDefault takes the one entry whose Item3 is true,
        /// which is yyyyMMdd.
        /// </summary>
        public static List<Tuple<string, string, bool>> MidfixEnChsMap =>
            new List<Tuple<string, string, bool>>()
                {
                    new Tuple<string, string, bool>(TimeFormat.yyyyMM.ToString(), DateTime.Today.ToString(TimeFormat.yyyyMM.ToString()), false),
                    new Tuple<string, string, bool>(TimeFormat.yyyyMMdd.ToString(), DateTime.Today.ToString(TimeFormat.yyyyMMdd.ToString()), true)
                };

        private string _module;

        [JsonProperty("module")]
        public string Module
        {
            get { return _module; }
            set
            {
                _module = value;
                NotifyOfPropertyChange(() => Module);
                // ModuleType is parsed from this string, so its binding is refreshed together with
                // Module's.
                NotifyOfPropertyChange(() => ModuleType);
            }
        }

        public SystemModule ModuleType
        {
            get
            {
                return EnumParser.Parse<SystemModule>(Module);
            }
            set { Module = value.ToString(); }
        }

        private string _prefix;

        /// <summary>
        /// 前缀
        /// </summary>
        [JsonProperty("prefix")]
        public string Prefix
        {
            get { return _prefix; }
            set
            {
                _prefix = value;
                NotifyOfPropertyChange(() => Prefix);
            }
        }

        /// <summary>
        /// The attribute sits on the private field, so Json.NET reads and writes the midfix through
        /// the field rather than the property.
        /// </summary>
        [JsonProperty("midfix")]
        private string _midfix;

        /// <summary>
        /// 中缀
        /// </summary>
        public string Midfix
        {
            get { return _midfix; }
            set
            {
                _midfix = value;
                NotifyOfPropertyChange(() => Midfix);
            }
        }

        public static CustomSerialNumSetting GetDefault(SystemModule module)
        {
            // ModuleType is assigned first, which fills Module; Midfix becomes the format name
            // "yyyyMMdd", not a formatted date.
            CustomSerialNumSetting setting = new CustomSerialNumSetting { ModuleType = module, Prefix = ModuleConfig.SerialNumDefaultPrefix[module], Midfix = MidfixEnChsMap.First(r => r.Item3).Item1 };
            return setting;
        }

        public DateTime GetBeginDate(DateTime date)
        {
            if (Midfix == TimeFormat.yyyyMMdd.ToString())
            {
                return date.Date;
            }
            // Any midfix other than yyyyMMdd, null included, counts as monthly: a date on the 17th
            // returns the 1st of that month at midnight. Under yyyyMMdd the date's own midnight is
            // returned instead.
            return new DateTime(date.Year, date.Month, 1);
        }

        public override void ResetObservableCollection()
        {
            
        }

        private enum TimeFormat
        {
            yyyyMM,
            yyyyMMdd
        }
    }
}
