using System.IO;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Core.Infrastructure.Helpers
{
    public static class ExcelHelper
    {
        /// <summary>
        /// The folder of the Excel import and export templates, beside the print templates under
        /// the user's data folder; no trailing separator, callers append "\" and the file name.
        /// </summary>
        public static string TemplatePath
        {
            get { return Path.Combine(UrlHelper.DocumentPath, "QuabevoData", "Template"); }
        }

        /// <summary>
        /// Opens a saved workbook with the program the system associates with its file type.
        /// </summary>
        public static void OpenExcel(string fileName)
        {
            System.Diagnostics.Process.Start(fileName);
        }
    }
}
