/*
 * Declares a repository for CommonParam entries: list and single reads, name and order-number
 * duplicate checks, delete and save, reads filtered by CommonParamType, row counts and
 * order-number generation.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    public interface ICommonParamRepository
    {
        IEnumerable<CommonParam> GetList();

        CommonParam GetMirror(long id);

        bool IsSameParamName(CommonParam info);

        bool IsSameOrderNo(CommonParam info);

        void Delete(CommonParam commonParam);

        void SaveInfo(CommonParam info);

        IEnumerable<UnitParam> GetUnitParams();

        object AddParams(CommonParam Param);

        /// <summary>
        /// Checks by type and name strings alone, without needing a CommonParam instance.
        /// </summary>
        bool CheckCommonParam(CommonParamType paramType, string paramName);

        /// <summary>
        /// IsincludeDeleted defaults to false; C# binds the default at the call site from the
        /// interface, so a caller that omits it passes false whatever an implementation declares.
        /// </summary>
        int GetRowCount(bool IsincludeDeleted = false);

        long GetMaxCount();

        IEnumerable<CommonParam> GetParams(CommonParamType paramType);

        /// <summary>
        /// Returns int, while GetMaxCount returns long.
        /// </summary>
        int GenerateOrderNo(CommonParamType paramType);     
    }
}
