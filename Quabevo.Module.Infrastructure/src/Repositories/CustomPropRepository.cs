/*
 * Loads the product, order-bill and supplier custom-property lists once when constructed and keeps
 * them as in-memory caches. Delete clears a property's PropName and saves it, then clears the same
 * field on the cached entry with the same Id, so readers of the lists see the change without a
 * reload. UpdateTableInfo blanks one column across a whole table. GetProdCustomPropInfos
 * re-queries the product list and replaces that cache.
 */
using System.Collections.Generic;
using Quabevo.Domain.Infrastructure.CustomProperty;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Infrastructure.Repositories
{
    class CustomPropRepository : ModuleRepository, ICustomPropRepository
    {
        /// <summary>
        /// Three queries run here, so an instance reflects the database as it was at construction.
        /// Later inserts are not seen until a reload, and only the product list can be reloaded,
        /// through GetProdCustomPropInfos.
        /// </summary>
        public CustomPropRepository()
        {
            ProdCustomPropInfos = Query<ProdCustomPropInfo>().List();
            OrderBillCustomPropInfos = Query<OrderBillCustomPropInfo>().List();
            SupplierCustomPropInfos = Query<SupplierCustomPropInfo>().List();
        }

        public IList<ProdCustomPropInfo> ProdCustomPropInfos { get; private set; }

        public IList<OrderBillCustomPropInfo> OrderBillCustomPropInfos { get; private set; }

        public IList<SupplierCustomPropInfo> SupplierCustomPropInfos { get; private set; }

        public void Delete(CustomPropInfo customPropInfo, bool isNeedFlush = true)
        {
            if (customPropInfo == null)
            {
                return;
            }
            // Deletion is logical: the row is kept, PropName is nulled before Save, and
            // isNeedFlush is passed through unchanged.
            customPropInfo.PropName = null;
            Save(customPropInfo, isNeedFlush);

            // The runtime type picks which cache to patch. A null cache is skipped, and only the
            // first entry with a matching Id is changed.
            if (customPropInfo is ProdCustomPropInfo && ProdCustomPropInfos != null)
            {
                foreach (var info in ProdCustomPropInfos)
                {
                    if (info != null && info.Id == customPropInfo.Id)
                    {
                        info.PropName = null;
                        break;
                    }
                }
            }
            else if (customPropInfo is OrderBillCustomPropInfo && OrderBillCustomPropInfos != null)
            {
                foreach (var info in OrderBillCustomPropInfos)
                {
                    if (info != null && info.Id == customPropInfo.Id)
                    {
                        info.PropName = null;
                        break;
                    }
                }
            }
            else if (customPropInfo is SupplierCustomPropInfo && SupplierCustomPropInfos != null)
            {
                foreach (var info in SupplierCustomPropInfos)
                {
                    if (info != null && info.Id == customPropInfo.Id)
                    {
                        info.PropName = null;
                        break;
                    }
                }
            }
        }

        public void UpdateTableInfo(string tableName, string propValueName)
        {
            if (string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(propValueName))
            {
                return;
            }
            // There is no where clause, so every row of the table gets an empty string in that
            // column. Both arguments are placed into the SQL text as identifiers, so they must be
            // a table name and a column name.
            _session.CreateSQLQuery(string.Format("update {0} set {1}='' ", tableName, propValueName)).ExecuteUpdate();
        }

        public IList<ProdCustomPropInfo> GetProdCustomPropInfos()
        {
            ProdCustomPropInfos = Query<ProdCustomPropInfo>().List();
            return ProdCustomPropInfos;
        }
    }
}
