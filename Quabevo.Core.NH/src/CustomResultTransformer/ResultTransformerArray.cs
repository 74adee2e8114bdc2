/*
 * Turns each query row into an object by passing its column values, by position, to a supplied
 * factory delegate. Column aliases are not used, and the final list is returned as is.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NHibernate.Transform;

namespace Quabevo.Core.NH.CustomResultTransformer
{
    public class ResultTransformerArray : IResultTransformer
    {
        private readonly Func<object[], object> _createInstance;

        public ResultTransformerArray(Func<object[], object> createInstance)
        {
            _createInstance = createInstance;
        }

        public object TransformTuple(object[] tuple, string[] aliases)
        {
            return _createInstance(tuple);
        }

        public IList TransformList(IList collection)
        {
            return collection;
        }
    }
}
