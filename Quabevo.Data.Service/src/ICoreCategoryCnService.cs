using System.Collections.Generic;
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// The portal's product categories (Sys_CoreCategoryCn) as a tree of up to three levels.
    /// </summary>
    public interface ICoreCategoryCnService
    {
        /// <summary>
        /// The first-level categories, each with its Children filled down to the third level.
        /// </summary>
        IEnumerable<CoreCategoryCn> CoreCategoryCnList { get; }

        /// <summary>
        /// Every category by its code: First is the full path ("A &gt; B &gt; C"), Second the category.
        /// </summary>
        Dictionary<long, CommonTuple<string, CoreCategoryCn>> CoreCategoryCnLevelCodeTextBuilderPair { get; }
    }
}
