/*
 * Loads and maintains print templates stored in PRINT_TEMPLATE_CUSTOM. It selects a module's
 * system-customised or default template by flag and forwards inserts, updates and deletes of
 * template objects to the inherited repository methods.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using System.Linq;

namespace Quabevo.Data.Repository
{
    public partial class CustomOutPutRepository : Respository<PrintTemplateInfo>, ICustomOutPutRepository
    {
        /// <summary>
        /// 获取系统定制的默认模板
        /// </summary>
        /// <param name="ModuleType">模块类型</param>
        /// <returns>定制的模板</returns>
        public PrintTemplateInfo GetDBDefaultCustomPrintTemplate(string ModuleType)
        {
            string strSQL = @"select P.* from PRINT_TEMPLATE_CUSTOM P
WHERE   P.ModuleType = @ModuleType
        AND IfSystemCustom = 1
        AND 	P.isdeleted = 0 ";

            // If several live templates carry the flag, the query has no ORDER BY, so which one
            // FirstOrDefault picks is left to the database. Returns null when none match.
            var templates = GetList<PrintTemplateInfo>(strSQL, new { ModuleType = ModuleType });
            return templates?.FirstOrDefault();
        }

        /// <summary>
        /// 获取默认模板
        /// </summary>
        /// <param name="ModuleType">模块类型</param>
        /// <returns>定制模板</returns>
        public PrintTemplateInfo GetDefaultCustomPrintTemplate(string ModuleType)
        {
            string strSQL = @"select P.* from PRINT_TEMPLATE_CUSTOM P
WHERE   P.ModuleType = @ModuleType
        AND IfDefaultTemplate = 1
        AND 	P.isdeleted = 0 ";

            // Follows the same rule as the system template lookup, but filters on
            // IfDefaultTemplate instead of IfSystemCustom.
            var templates = GetList<PrintTemplateInfo>(strSQL, new { ModuleType = ModuleType });
            return templates?.FirstOrDefault();
        }

        public void InsertPrintTemplate(PrintTemplateInfo _printTemplate)
        {
            Add(_printTemplate);
        }

        public void UpdatePrintTemplate(PrintTemplateInfo _printTemplate)
        {
            Modify(_printTemplate);
        }

        public void DeletePrintTemplate(PrintTemplateInfo _printTemplate)
        {
            Remove(_printTemplate);
        }

        public void DeletePrintTemplate(string TemplateName)
        {
            // This is a soft delete: it sets IsDeleted on every row with this name, so all
            // same-named templates are hidden and no row is physically removed.
            string strSQL =
                @"UPDATE [PRINT_TEMPLATE_CUSTOM] SET [IsDeleted]=1 WHERE TemplateName=@TemplateName";

            var count = Execute(strSQL,
                new
                {
                    TemplateName = TemplateName,
                });
        }

    }
}
