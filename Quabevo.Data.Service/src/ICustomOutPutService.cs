using Quabevo.Data.Entity;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// Print templates for the custom output of each module.
    /// </summary>
    public interface ICustomOutPutService
    {
        /// <summary>
        /// The user's default template of the module, else the database default; null when
        /// neither exists.
        /// </summary>
        PrintTemplateInfo GetCustomPrintTemplate(string ModuleType);

        /// <summary>
        /// The default template shipped in the database for the module.
        /// </summary>
        PrintTemplateInfo GetDBDefaultCustomPrintTemplate(string ModuleType);
    }
}
