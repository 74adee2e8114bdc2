/*
 * Reads and writes print templates in PRINT_TEMPLATE. The two lookups differ only in the IsDefault
 * flag they require: 1 for GetDBDefaultCustomPrintTemplate and 0 for
 * GetDefaultCustomPrintTemplate. Both skip deleted rows. Insert, update and delete by object are
 * passed to the base repository. Delete by name runs its own SQL, which leaves IsDefault=1 rows in
 * place.
 */
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Base;
using Quabevo.Data.Repository.Home;
using Quabevo.Data.Repository.Interface;

namespace Quabevo.Data.Repository
{
    public class CustomOutPutRepository : Respository<PrintTemplateInfo>, ICustomOutPutRepository
    {
        public CustomOutPutRepository()
        {
        }

        public PrintTemplateInfo GetDBDefaultCustomPrintTemplate(string ModuleType)
        {
            // There is no ORDER BY, so when several default templates match a module, the row
            // returned depends on database order. If none match, the result is null.
            PrintTemplateInfo _result =
                (from r in GetList<PrintTemplateInfo>("select * from PRINT_TEMPLATE where " +
                                                      "IsDeleted=0 and ifnull(IsDeleted,0)=0 " +
                                                      "and IsDefault=1 and ifnull(IsDefault,1)=1 " +
                                                      "and Module=@ModuleType",
                    new {ModuleType})
                    select r).FirstOrDefault();
            return _result;
        }

        public PrintTemplateInfo GetDefaultCustomPrintTemplate(string ModuleType)
        {
            // Matches the same module but only rows with IsDefault=0.
            PrintTemplateInfo _result =
                (from r in GetList<PrintTemplateInfo>("select * from PRINT_TEMPLATE where " +
                                                      "IsDeleted=0 and ifnull(IsDeleted,0)=0 " +
                                                      "and IsDefault=0 and ifnull(IsDefault,0)=0 " +
                                                      "and Module=@ModuleType",
                    new { ModuleType })
                    select r).FirstOrDefault();
            return _result;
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
        /// <summary>
        /// This is a hard SQL delete of every non-deleted, non-default row with this name. A
        /// template flagged IsDefault=1 under the same name survives.
        /// </summary>
        public void DeletePrintTemplate(string TemplateName)
        {
            Execute("delete from PRINT_TEMPLATE where " +
                                                      "TemplateName=@TemplateName and " +
                                                      " IsDeleted=0 and ifnull(IsDeleted,0)=0 " +
                                                      "and IsDefault=0 and ifnull(IsDefault,0)=0",
                    new { TemplateName});
        }

    }
}
