/*
 * Serves the common parameter lists (departments, payment modes and the other CommonParamType
 * kinds), unit parameters and the coding rule by passing calls through to two repositories. The
 * constructor receives both repositories and keeps them in public fields. Reads go straight to the
 * repositories. GetParams and GetUnitParams can append a "无" placeholder entry, and string type
 * names are first mapped to CommonParamType by ToParamType. Every write is wrapped in a UnitOfWork
 * that is completed only after the repository call returns, so an exception from the repository
 * skips Complete.
 */
using System.Collections.Generic;
using Quabevo.Data.Service.Interface;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Repository.Interface;

namespace Quabevo.Data.Service
{
    public class CommonParamService : ICommonParamService, ICommonHandler<CommonParam>
    {
        /// <summary>
        /// Public and writable, so a caller can swap either repository after construction.
        /// </summary>
        public ICommonParamRepository CommonParamRepository;
        public ICoding_RuleRepository Coding_RuleRepository;
        public CommonParamService(ICommonParamRepository _CommonParamRepository, ICoding_RuleRepository _coding_RuleRepository)
        {
            CommonParamRepository = _CommonParamRepository;
            Coding_RuleRepository = _coding_RuleRepository;
        }

        public IEnumerable<CommonParam> GetList()
        {
            // ToList reads the repository's whole sequence before returning, so the caller gets a
            // finished list.
            return CommonParamRepository.GetList().ToList();
        }

        public CommonParam GetMirror(long id)
        {
            return CommonParamRepository.GetMirror(id);
        }


        public int GenerateOrderNo(CommonParamType paramType)
        {
            return CommonParamRepository.GenerateOrderNo(paramType);
        }

        public bool IsSameParamName(CommonParam info)
        {
            return CommonParamRepository.IsSameParamName(info);
        }

        public bool IsSameOrderNo(CommonParam info)
        {
            return CommonParamRepository.IsSameOrderNo(info);
        }

        public IList<UnitParam> GetUnitParams(bool includeNone = true)
        {
            // ToList copies the results into a new list, so the placeholder can be appended
            // without touching the sequence the repository returned.
            var results = CommonParamRepository.GetUnitParams().ToList();
            if (includeNone)
            {
                // The placeholder goes last and has only ParamName set; its other properties keep
                // their defaults.
                results.Add(new UnitParam() { ParamName = "无" });
            }
            return results;
        }

        public bool CheckCommonParam(CommonParamType paramType, string paramName)
        {
            return CommonParamRepository.CheckCommonParam(paramType, paramName);
        }

        public IEnumerable<CommonParam> GetParams(CommonParamType paramType, bool includeNone = true)
        {
            // Same copy-then-append pattern as GetUnitParams, filtered to one parameter type by
            // the repository.
            var results = CommonParamRepository.GetParams(paramType).ToList();
            if (includeNone)
            {
                results.Add(new CommonParam() { ParamName = "无" });
            }
            return results;
        }

        public IEnumerable<CommonParam> GetParams(string paramType, bool includeNone = true)
        {
            // The name is mapped first, so an unknown name throws from Enum.Parse before any
            // repository call is made.
            return GetParams(ToParamType(paramType), includeNone);
        }

        /// <summary>
        /// The names the screens pass (the parameter classes' names, e.g. "DempartmentParam") and the type each stands for.
        /// </summary>
        private static readonly Dictionary<string, CommonParamType> ParamTypeNames = new Dictionary<string, CommonParamType>
        {
            { "DeliveryModeParam", CommonParamType.DeliveryMode },
            { "DempartmentParam", CommonParamType.Department },
            { "InvoiceTypeParam", CommonParamType.InvoiceType },
            { "OutReasonParam", CommonParamType.OutReason },
            { "PaymentConventionParam", CommonParamType.PaymentConvention },
            { "PaymentModeParam", CommonParamType.PaymentMode },
            { "PaymentTypeParam", CommonParamType.PaymentType },
            { "ProjectParam", CommonParamType.Project },
            { "ReturnedModeParam", CommonParamType.ReturnedMode },
            { "ReturnedReasonParam", CommonParamType.ReturnedReason },
        };

        /// <summary>
        /// The type a parameter name stands for: a parameter class's name or a CommonParamType member's.
        /// </summary>
        public static CommonParamType ToParamType(string paramType)
        {
            CommonParamType type;
            // A table hit wins. Otherwise the text must be an exact CommonParamType member name,
            // since this Enum.Parse overload is case-sensitive and throws ArgumentException for an
            // unknown name; it also accepts a numeric string. For example, "ProjectParam" resolves
            // through the table to Project, while "Project" misses the table and is parsed to the
            // same member. A null name throws ArgumentNullException from TryGetValue.
            return ParamTypeNames.TryGetValue(paramType, out type) ? type : (CommonParamType)System.Enum.Parse(typeof(CommonParamType), paramType);
        }

        public void Save(CommonParam item)
        {
            // A null item is ignored without raising.
            if (item == null) return;
            // New (Id 0 or below), edited and deleted-flagged items all reach the same SaveInfo
            // call, each in its own unit of work.
            if (item.Id > 0)
            {
                if (item.IsDeleted)
                {
                    SaveInfo(item);
                }
                else
                {
                    SaveInfo(item);
                }
            }
            else
            {
                SaveInfo(item);
            }
        }


        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return CommonParamRepository.GetRowCount(IsincludeDeleted);
        }

        public long GetMaxCount()
        {
            return CommonParamRepository.GetMaxCount();
        }



        /// <summary>
        /// 通过自己的唯一ID
        /// </summary>
        public CommonParam GetMirror(CommonParam item, bool IsRelatedDataInclude = false)
        {
            // Reloads from the repository by item.Id, so a null item throws
            // NullReferenceException.
            return CommonParamRepository.GetMirror(item.Id);
        }

        /// <summary>
        /// 取得相关联的数据
        /// </summary>
        public CommonParam GetRelativeEntity(CommonParam Entity)
        {
            // A parameter has no related data, so the entity comes back as given.
            return Entity;
        }


        public void Save(List<CommonParam> infos)
        {
            // All items are saved in one unit of work that is completed only after the whole loop,
            // so an exception from any item skips Complete. A null list throws when enumerated,
            // and an empty list completes an empty unit.
            using (var unitWork = new UnitOfWork())
            {
                foreach (var info in infos)
                {
                    CommonParamRepository.SaveInfo(info);
                }
                unitWork.Complete();
            }
        }

        public void Delete(CommonParam commonParam)
        {
            using (var unitWork = new UnitOfWork())
            {
                CommonParamRepository.Delete(commonParam);
                unitWork.Complete();
            }
        }

        public void SaveInfo(CommonParam info)
        {
            // One repository call per unit of work, the same pattern Delete uses.
            using (var unitWork = new UnitOfWork())
            {
                CommonParamRepository.SaveInfo(info);
                unitWork.Complete();
            }
        }

        public IEnumerable<CommonParam> GetDepartmentParams(bool includeNone = true)
        {
            // Shortcut for the Department list, with the same optional placeholder.
            return GetParams(CommonParamType.Department, includeNone);
        }

        public Entity.Infrastructure.Coding_Rule GetCodingRule()
        {
            return Coding_RuleRepository.GetCodingRule();
        }

        public void InitCodingRule(Entity.Infrastructure.Coding_Rule codingRule)
        {
            // Coding rule writes use the second repository under the same unit-of-work pattern.
            using (var unitWork = new UnitOfWork())
            {
                Coding_RuleRepository.InitCodingRule(codingRule);
                unitWork.Complete();
            }
        }

        public void UpdateCodingRule(Entity.Infrastructure.Coding_Rule codingRule)
        {
            using (var unitWork = new UnitOfWork())
            {
                Coding_RuleRepository.UpdateCodingRule(codingRule);
                unitWork.Complete();
            }
        }
    }

}
