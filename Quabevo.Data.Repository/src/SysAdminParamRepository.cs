/*
 * Loads SYS_ADMIN_PARAM rows with WEBSITE=1, either as flat lists of one PARAMETER_TYPE ordered by
 * PARAMETER_ORDER or as a province-to-city tree. The tree methods read province and city rows in
 * one query, then link them in memory by setting each child's Parent and each province's Children.
 * LoadProvincesCities also adds "-1"/请选择 placeholder entries, while LoadProvincesCitiesExclude
 * returns the bare tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.AOP;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;


namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 省市信息仓储类。
    /// </summary>
    /// <history>
    /// 2013-12-11-11:00 年月日时分，创建功能
    /// </history>
    [AOPClass]
    public class SysAdminParamRepository : Respository<SysAdminParam>, ISysAdminParamRepository
    {
        public SysAdminParamRepository()
            : base(new DbSdContext())
        { }

        /// <summary>
        /// 加载注册资本单位信息。
        /// </summary>
        /// <returns></returns>
        public IList<SysAdminParam> LoadRegisteredCapitalUnit()
        {
            // The three flat loaders differ only in the PARAMETER_TYPE literal, and each returns a
            // materialized list.
            return GetList("select * from SYS_ADMIN_PARAM where PARAMETER_TYPE='REGISTERED_CAPITAL_UNIT' and WEBSITE=1 order by PARAMETER_ORDER", null).ToList();
        }

        public IList<SysAdminParam> LoadRegisteredCapitalCurrency()
        {
            return GetList("select * from SYS_ADMIN_PARAM where PARAMETER_TYPE='REGISTERED_CAPITAL_CURRENCY' and WEBSITE=1 order by PARAMETER_ORDER", null).ToList();
        }
        
        public IList<SysAdminParam> LoadParamNewBusinessMode()
        {
            return GetList("select * from SYS_ADMIN_PARAM where PARAMETER_TYPE='PARAM_NEW_BUSINESS_MODE' and WEBSITE=1 order by PARAMETER_ORDER", null).ToList();
        }

        /// <summary>
        /// 加载公司信息所在地
        /// </summary>
        /// <returns></returns>
        public IList<SysAdminParam> LoadProvincesCities()
        {
            // There is no ORDER BY, so provinces and each province's children come in the order
            // the database returns them.
            const string strSql = "select * from SYS_ADMIN_PARAM where (PARAMETER_TYPE='CITY_LIST' or PARAMETER_TYPE='PROVINCE_LIST') and WEBSITE=1 ";
            var dataList = GetList(strSql, null).ToList();
            var dicList = new Dictionary<SysAdminParam, IList<SysAdminParam>>();
            // This filter is lazy, but it runs over the in-memory dataList, so the province
            // objects changed in the loop are the same ones returned at the end.
            var provinceList = dataList.Where(s => s.PARAMETER_TYPE == "PROVINCE_LIST");
            IList<SysAdminParam> list = new List<SysAdminParam>();
            var dic = new Dictionary<string, SysAdminParam>();
            foreach (var item in provinceList)
            {
                dic[item.PARAMETER_KEY] = item;
                // Every row is tested against every province, so the work grows with the number of
                // provinces times the number of rows.
                foreach (var info in dataList)
                {
                    if (!dicList.ContainsKey(item))
                        dicList[item] = new List<SysAdminParam>();
                    // A row becomes a child when its key starts with the province key plus an
                    // underscore, for example province "11" takes "11_01". The match is by
                    // prefix, so "111_01" is not taken by province "11".
                    if (info.PARAMETER_KEY.StartsWith(string.Format("{0}_", item.PARAMETER_KEY), StringComparison.Ordinal))
                    {
                        info.Parent = item;
                        dicList[item].Add(info);
                    }
                }
                item.Children = dicList[item];
                // Each province's children get a placeholder at index 0, so province 11 with
                // cities 11_01 and 11_02 ends up with -1, 11_01, 11_02.
                item.Children.Insert(0, new SysAdminParam { PARAMETER_KEY = "-1", PARAMETER_VALUE = "请选择" });
            }
            list = provinceList.ToList();
            // A placeholder province also heads the top list, and it gets a child list with one
            // placeholder of its own. For example, provinces 11 and 12 give -1, 11, 12.
            list.Insert(0, new SysAdminParam { PARAMETER_KEY = "-1", PARAMETER_VALUE = "请选择" });
            list[0].Children = new List<SysAdminParam>() { new SysAdminParam { PARAMETER_KEY = "-1", PARAMETER_VALUE = "请选择" } };
            return list;
        }

        /// <summary>
        /// 加载公司信息所在地
        /// </summary>
        /// <returns></returns>
        public IList<SysAdminParam> LoadProvincesCitiesExclude()
        {
            const string strSql = "select * from SYS_ADMIN_PARAM where (PARAMETER_TYPE='CITY_LIST' or PARAMETER_TYPE='PROVINCE_LIST') and WEBSITE=1 ";
            var dataList = GetList(strSql, null).ToList();
            var dicList = new Dictionary<SysAdminParam, IList<SysAdminParam>>();
            var provinceList = dataList.Where(s => s.PARAMETER_TYPE == "PROVINCE_LIST");
            IList<SysAdminParam> list = new List<SysAdminParam>();
            var dic = new Dictionary<string, SysAdminParam>();
            foreach (var item in provinceList)
            {
                dic[item.PARAMETER_KEY] = item;
                foreach (var info in dataList)
                {
                    if (!dicList.ContainsKey(item))
                        dicList[item] = new List<SysAdminParam>();
                    // Matching is by prefix, like LoadProvincesCities, so a key ends up
                    // only under the province whose key it starts with.
                    if (info.PARAMETER_KEY.StartsWith(string.Format("{0}_", item.PARAMETER_KEY), StringComparison.Ordinal))
                    {
                        info.Parent = item;
                        dicList[item].Add(info);
                    }
                }
                // Unlike LoadProvincesCities, this method adds no placeholders, so a province
                // without cities has an empty Children list.
                item.Children = dicList[item];
            }
            list = provinceList.ToList();
            return list;
        }
    }
}
