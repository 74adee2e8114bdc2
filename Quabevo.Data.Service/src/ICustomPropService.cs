/*
 * Declares the service for custom properties, the custom columns: listing all or by module type,
 * per-module lists for products, suppliers and customers, and name check, delete and save.
 */
using System;
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    using Quabevo.Data.Entity;

    public interface ICustomPropService
    {
        /// <summary>
        /// 获取所有自定义列
        /// </summary>
        /// <returns></returns>
        IList<CustomPropInfo> GetList();
        /// <summary>
        /// 获取指定类别的自定义列
        /// </summary>
        /// <param name="moduleType"></param>
        /// <returns></returns>
        IList<CustomPropInfo> GetList(CustomPropType moduleType);

        IList<CustomPropInfo> ProdCustomPropInfos { get; }

        IList<CustomPropInfo> SupplierCustomPropInfos { get; }

        IList<CustomPropInfo> CustomerCustomPropInfos { get; }
        CustomPropInfo GetMirror(long Id);

        bool IsSameName(CustomPropInfo info);
        /// <summary>
        /// Besides the property, Delete receives a two-string tuple passed as table.
        /// </summary>
        void Delete(CustomPropInfo info, Tuple<string, string> table);
        void SaveInfo(CustomPropInfo info);
        void SaveInfos(IList<CustomPropInfo> infos);
    }
}
