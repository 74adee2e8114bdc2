/*
 * Declares the contract for Excel import and export: Import works with an ILoading and passes a
 * string to a callback, and Export writes a set of entities, then calls a success callback.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.ListImportExport
{
    /// <summary>
    /// The Export fileNameSuffix parameter defaults to an empty string, so callers may leave it
    /// out.
    /// </summary>
    public interface IExcelBase
    {
        /// <summary>
        /// 导入Excel
        /// </summary>
        void Import(ILoading loading, Action<string> afterImport);

        /// <summary>
        /// 导出excel
        /// </summary>
        /// <param name="infos"></param>
        /// <param name="showSuccessMsg">导出成功后的提示信息物理</param>
        /// <param name="fileNameSuffix">文件名后缀</param>
        void Export(IEnumerable<Entity> infos, Action showSuccessMsg, string fileNameSuffix = "");
    }
}
