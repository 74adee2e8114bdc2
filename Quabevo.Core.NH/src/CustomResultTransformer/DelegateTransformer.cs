/*
 * Adapts a delegate into an NHibernate result transformer. Each row's column values go to the
 * delegate as a positional array, and the aliases are ignored. The list of results passes through
 * unchanged.
 */
using System;
using System.Collections;
using NHibernate.Transform;

namespace Quabevo.Core.NH.CustomResultTransformer
{
    [Serializable]
    public class DelegateTransformer<TEntity> : IResultTransformer
    {
        private readonly Func<object[], TEntity> _transformFunction;

        public DelegateTransformer(Func<object[], TEntity> transformFunction)
        {
            if (transformFunction == null) throw new ArgumentNullException("transformFunction");
            _transformFunction = transformFunction;
        }

        public IList TransformList(IList collection)
        {
            return collection;
        }

        public object TransformTuple(object[] tuple, string[] aliases)
        {
            return _transformFunction(tuple);
        }
    }
}
