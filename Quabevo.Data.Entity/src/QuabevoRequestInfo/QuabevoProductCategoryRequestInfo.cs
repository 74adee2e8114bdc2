/*
 * Maintains the product category tree through the prodcats endpoints: reading the tree, creating,
 * editing, deleting and reordering categories. Each static method makes one request through
 * QuabevoAppSeverRequestBuilder and returns the typed result of Execute, and nothing is shared
 * between calls.
 */
using System.Collections.Generic;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    public class QuabevoProductCategoryRequestInfo
    {
        public static QuabevoProductCategoryResponse GetCategoryList()
        {
            var response = QuabevoAppSeverRequestBuilder.Get("/prodcats/tree").Execute<QuabevoProductCategoryResponse>();
            return response;
        }

        /// <summary>
        /// Create and edit both return QuabevoProdCategoryNewResponse, so callers can read the
        /// same result shape after either one.
        /// </summary>
        public static QuabevoProdCategoryNewResponse SaveNewCategory(ProdCategoryInfo info)
        {
            var response = QuabevoAppSeverRequestBuilder.Post("/prodcats").Param("json",JsonConvertHelper.SerializeObject(info)).Execute<QuabevoProdCategoryNewResponse>();
            return response;
        }

        public static QuabevoProdCategoryNewResponse SaveEditCategory(ProdCategoryInfo info)
        {
            // The path addresses the category by info.CatCode while the full object is sent as
            // json, so CatCode must identify the existing category being edited.
            var response = QuabevoAppSeverRequestBuilder.Put("/prodcats/{0}",info.CatCode).Param("json", JsonConvertHelper.SerializeObject(info)).Execute<QuabevoProdCategoryNewResponse>();
            return response;
        }

        public static QuabevoDeleteResponse DeleteCategory(string code)
        {
            var response = QuabevoAppSeverRequestBuilder.Delete("/prodcats/{0}", code).Execute<QuabevoDeleteResponse>();
            return response;
        }

        public static QuabevoResponseInfoBase Sort(IList<ProdCategoryInfo> infos)
        {
            // The whole list goes in one jsonArray param, so a reorder is one PUT rather than one
            // call per category.
            var response = QuabevoAppSeverRequestBuilder
                .Put("/prodcats/sort")
                .Param("jsonArray", JsonConvertHelper.SerializeObject(infos))
                .Execute<QuabevoResponseInfoBase>();
            return response;
        }
    }
}
