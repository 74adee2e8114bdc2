/*
 * Holds a user's authority period and per-module authorities for binding, and splits the module
 * list into three groups by module code. Each group property is a LINQ query over
 * ModuleAuthorityInfos. For that reason the ModuleAuthorityInfos setter raises changes for all
 * three, so bindings re-read them.
 */
using System.Collections.Generic;
using System.Linq;

using Quabevo.Core.WPF.Common.LanguageEx;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Authority
{
    public class UserAuthorityInfo : NotifyEntity
    {
        private AuthorityPeriodInfo _authorityPeriodInfo;
        [JsonProperty("vipInfo")]
        public AuthorityPeriodInfo AuthorityPeriodInfo
        {
            get { return _authorityPeriodInfo; }
            set
            {
                _authorityPeriodInfo = value;
                NotifyOfPropertyChange(() => AuthorityPeriodInfo);
            }
        }
        private List<ModuleAuthorityInfo> _moduleAuthorityInfos;
        [JsonProperty("authoritys")]
        public List<ModuleAuthorityInfo> ModuleAuthorityInfos
        {
            get { return _moduleAuthorityInfos; }
            set 
            { 
                _moduleAuthorityInfos = value;
                NotifyOfPropertyChange(() => ModuleAuthorityInfos);
                NotifyOfPropertyChange(() => BasicAuthorityInfos);
                NotifyOfPropertyChange(() => BizAuthorityInfos);
                NotifyOfPropertyChange(() => OtherAuthorityInfos);
            }
        }

        /// <summary>
        /// A deferred query: when enumerated, it filters the current list by AuthModule.BasicGroup
        /// and orders it by SortNum. Reading it while ModuleAuthorityInfos is null throws
        /// ArgumentNullException from Where.
        /// </summary>
        public IEnumerable<ModuleAuthorityInfo> BasicAuthorityInfos
        {
            get
            {
                return
                    ModuleAuthorityInfos
                    .Where(r => AuthModule.BasicGroup.Contains(r.ModuleCode))
                    .OrderBy(r => r.SortNum);
            }
        }

        /// <summary>
        /// Same shape as BasicAuthorityInfos, over AuthModule.BizGroup. A module code found in more
        /// than one group appears in each of them.
        /// </summary>
        public IEnumerable<ModuleAuthorityInfo> BizAuthorityInfos
        {
            get
            {
                return
                    ModuleAuthorityInfos
                    .Where(r => AuthModule.BizGroup.Contains(r.ModuleCode))
                    .OrderBy(r => r.SortNum);
            }
        }

        /// <summary>
        /// Same shape again, over AuthModule.OtherGroup. A code in none of the three groups appears
        /// in no group property.
        /// </summary>
        public IEnumerable<ModuleAuthorityInfo> OtherAuthorityInfos
        {
            get
            {
                return
                    ModuleAuthorityInfos
                    .Where(r => AuthModule.OtherGroup.Contains(r.ModuleCode))
                    .OrderBy(r => r.SortNum);
            }
        }
    }
}
