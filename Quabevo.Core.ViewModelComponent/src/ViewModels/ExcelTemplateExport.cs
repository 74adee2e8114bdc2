/*
 * Runs one template-based Excel export. It asks for a target file, loads the template workbook
 * with NPOI, lets the caller's delegate write into it in memory, saves the result to the chosen
 * file and opens it.
 */
using System;
using System.IO;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using Quabevo.Core.Infrastructure.Helpers;

namespace Quabevo.Core.ViewModelComponent.ViewModels
{
    /// <summary>
    /// 导出的共同步骤：读模板、由界面写入数据、另存到用户选的文件并打开
    /// </summary>
    internal static class ExcelTemplateExport
    {
        public static void Run(string templatePath, string defaultName, Action<IWorkbook> fill)
        {
            var extension = Path.GetExtension(templatePath);
            var dialog = new SaveFileDialog { FileName = defaultName, DefaultExt = extension, Filter = "Excel|*" + extension };
            // Cancelling the dialog returns before the template is read, so fill is never called.
            if (dialog.ShowDialog() != true) return;
            IWorkbook template;
            using (var fs = new FileStream(templatePath, FileMode.Open, FileAccess.Read))
                template = WorkbookFactory.Create(fs);
            fill(template);
            // FileMode.Create overwrites an existing file with the chosen name. The template file
            // is only read and stays unchanged.
            using (var fs = new FileStream(dialog.FileName, FileMode.Create, FileAccess.Write))
                template.Write(fs);
            ExcelHelper.OpenExcel(dialog.FileName);
        }
    }
}
