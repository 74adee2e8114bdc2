/*
 * Builds the Chinese category tree once per process and shares it through static fields. Both
 * properties call Load, which under a lock reads every row from the repository and takes level-1
 * rows as roots in CAT_CODE order. AddWithChildren then attaches children and records each code's
 * path text and node. After the first load, the repository of any later instance is never called.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// The tree is built once from the system database and kept in static fields for every later
    /// instance of the service.
    /// </summary>
    public class CoreCategoryCnService : ICoreCategoryCnService
    {
        private static List<CoreCategoryCn> _coreCategoryCnList;
        private static Dictionary<long, CommonTuple<string, CoreCategoryCn>> _levelCodeTextPair;
        private static readonly object LockObj = new object();

        private readonly ICoreCategoryCnRepository _coreCategoryCnRepository;

        public CoreCategoryCnService(ICoreCategoryCnRepository coreCategoryCnRepository)
        {
            _coreCategoryCnRepository = coreCategoryCnRepository;
        }

        public IEnumerable<CoreCategoryCn> CoreCategoryCnList
        {
            get
            {
                Load();
                return _coreCategoryCnList;
            }
        }

        public Dictionary<long, CommonTuple<string, CoreCategoryCn>> CoreCategoryCnLevelCodeTextBuilderPair
        {
            get
            {
                Load();
                return _levelCodeTextPair;
            }
        }

        /// <summary>
        /// Children are linked by PARENT_CAT_CODE; the path joins the Chinese names with " &gt; ".
        /// </summary>
        private void Load()
        {
            lock (LockObj)
            {
                // _levelCodeTextPair is assigned last, so once it is set both fields are ready and
                // later calls return at once.
                if (_levelCodeTextPair != null)
                {
                    return;
                }
                var all = _coreCategoryCnRepository.GetList().ToList();
                var pair = new Dictionary<long, CommonTuple<string, CoreCategoryCn>>();
                var roots = all.Where(x => x.CAT_LEVEL == 1).OrderBy(x => x.CAT_CODE).ToList();
                foreach (var root in roots)
                {
                    AddWithChildren(root, root.CAT_NAME_CN, all, pair);
                }
                _coreCategoryCnList = roots;
                _levelCodeTextPair = pair;
            }
        }

        private static void AddWithChildren(CoreCategoryCn info, string text, IList<CoreCategoryCn> all,
            IDictionary<long, CommonTuple<string, CoreCategoryCn>> pair)
        {
            // The indexer overwrites, so a repeated CAT_CODE keeps the last entry instead of
            // throwing.
            pair[info.CAT_CODE] = new CommonTuple<string, CoreCategoryCn>(text, info);
            // A child must sit exactly one level below its parent; a row whose Level skips a step,
            // or that has no level-1 ancestor, is left out of both the tree and the dictionary.
            var children = all.Where(x => x.PARENT_CAT_CODE == info.CAT_CODE && x.CAT_LEVEL == info.CAT_LEVEL + 1)
                .OrderBy(x => x.CAT_CODE).ToList();
            info.Children = children;
            foreach (var child in children)
            {
                // Example: a level-3 node "Green" under "Food" and "Tea" gets the text "Food > Tea
                // > Green".
                AddWithChildren(child, text + " > " + child.CAT_NAME_CN, all, pair);
            }
        }
    }
}
