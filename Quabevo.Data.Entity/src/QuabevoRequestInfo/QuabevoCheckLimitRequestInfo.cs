using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 检查是否超过限制
    /// </summary>
    public class QuabevoCheckLimitRequestInfo
    {
        /// <summary>
        /// Member names go into the URL as written, so renaming one changes the route.
        /// </summary>
        public enum ParamModule
        {
            /// <summary>
            /// 产品模块
            /// </summary>
            Product,
            /// <summary>
            /// 采购入库
            /// </summary>
            EnterWarehouse,
            /// <summary>
            /// 销售出库
            /// </summary>
            OutWarehouse,
            // Names the view part (045) checks. The name is the route, so each is a member of its
            // own (an alias would make ToString pick either name).
            Bill,
            OutBill,
            CheckWarehouseBill,
            CheckStartWarehouseBill,
            CreateOutWarehouse,
            Prod,
            ProdInfo,
            SpecialStoreroomMonadCount,
            SpecialStoreroomCurrentMonthCount,
        }
       
        /// <summary>
        /// 返回true表示已超过限制
        /// </summary>
        /// <returns></returns>
        public static bool CheckOverLimit(ParamModule paramModule)
        {
            // Throws if the response is null, since it is read without a check.
            QuabevoResponseInfoBase response = QuabevoAppSeverRequestBuilder.Get("/entrance/checklimit/{0}",paramModule.ToString()).Execute<QuabevoResponseInfoBase>();
            // The server reports whether usage is under the limit, so the value is inverted; when
            // it is absent the method reports not over the limit.
            if (response.IsLessLimit != null) return !response.IsLessLimit.Value;  //isLess返回的是true则是未超过限制
            return false;
        }

    }
}
