/*
 * Declares serial-number queries per SystemModule: string lists for primary and custom numbers,
 * each given a clause string, and existence checks for a given number.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    public interface ISerialNumRepository
    {
        /// <summary>
        /// The clause is a plain string, so callers supply its text themselves.
        /// </summary>
        List<string> GetMaxPrimaryNos(SystemModule module, string primaryNoLikeClause);

        bool IsExistPrimaryNo(SystemModule module, string customNo);

        List<string> GetMaxCustomNos(SystemModule module, string customNoLikeClause);

        bool IsExistCustomNo(SystemModule module, string customNo);
    }
}
