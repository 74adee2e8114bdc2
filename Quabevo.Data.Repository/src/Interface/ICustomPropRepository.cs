/*
 * Declares a repository for CustomPropInfo: an IList read, GetMirror by id, a name duplicate
 * check, delete and save.
 */
using System;
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    public interface ICustomPropRepository
    {
        IList<CustomPropInfo> GetList();

        CustomPropInfo GetMirror(long Id);

        bool IsSameName(CustomPropInfo info);

        /// <summary>
        /// Delete needs a Tuple of two strings besides the entity; the signature does not name its
        /// items.
        /// </summary>
        void Delete(CustomPropInfo info, Tuple<string, string> table);

        void SaveInfo(CustomPropInfo info);
    }
}
