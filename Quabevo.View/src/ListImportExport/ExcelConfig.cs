/*
 * Builds default file names for exported lists and downloaded import templates, keyed by system
 * module, and holds the per-import row cap and the template file name table. Export names join a
 * localized module label, a caller-supplied suffix and the current date. Only the 物品 and 供应商
 * modules are handled there. Download names are built from the localized title, the
 * ModuleConfig.ModuleChsName entry and a timestamp.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;

namespace Quabevo.View.ListImportExport
{
    /// <summary>
    /// Excel配置
    /// </summary>
    public class ExcelConfig
    {
        /// <summary>
        /// 一次性导入最大条数
        /// </summary>
        public const int MaxImportCount = 1000;

        public static string DefaultFileNameOfExport(SystemModule module, string fileNameSuffix = "")
        {
            // Each case gives the pattern label-suffix-yyyyMMdd, so an empty suffix leaves two
            // adjacent hyphens, as in "label--yyyyMMdd".
            var fileName = string.Empty;
            switch (module)
            {
                case SystemModule.物品:
                    fileName = string.Format("{0}-{1}-{2}", LanguageReader.GetValue("Prod"), fileNameSuffix,
                        DateTime.Now.ToString("yyyyMMdd"));
                    break;
                case SystemModule.供应商:
                    fileName = string.Format("{0}-{1}-{2}", LanguageReader.GetValue("Supplier"), fileNameSuffix,
                        DateTime.Now.ToString("yyyyMMdd"));
                    break;

                // Any other module throws ArgumentOutOfRangeException, with the rejected module as
                // the actual value.
                default:
                    throw new ArgumentOutOfRangeException("module", module, null);
            }

            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentOutOfRangeException("module", module, null);
            }

            return fileName;
        }

        /// <summary>
        /// 默认的导出的模板名字
        /// </summary>
        public static readonly Dictionary<SystemModule, string> TemplateFileName = new Dictionary<SystemModule, string>
        {
            {SystemModule.物品, "物品信息模板.xls"},
            {SystemModule.供应商, "供应商信息模板.xls"}
        };

        /// <summary>
        /// 默认的下载的模板名字
        /// </summary>
        public static string DefaultFileNameOfDownload(SystemModule module)
        {
            // The result takes the form Title_nameImportTemplate_MMddHHmmss.xls, where the time
            // part is local and to the second, with no year.
            return $"{LanguageReader.GetValue("Title")}_{ModuleConfig.ModuleChsName[module]}{LanguageReader.GetValue("ImportTemplate")}_{DateTime.Now:MMddHHmmss}.xls";
        }
    }
}
