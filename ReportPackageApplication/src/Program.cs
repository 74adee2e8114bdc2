using System;
using System.IO;
using System.Linq;

namespace ReportPackageApplication
{
    /// <summary>
    /// 报表打包程序，先执行发布，再执行打包运行，运行此程序把不需要的文件排除掉
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                HandleReportPackage();
            }
            catch (Exception)
            {
                // Any failure stops the whole run, leaving earlier deletions in place.
                Console.WriteLine("处理错误!");
            }
        }
        /// <summary>
        /// 处理报表打包文件
        /// </summary>
        private static void HandleReportPackage()
        {            
            // Only direct subfolders of the working directory are processed; files in the working
            // directory itself are kept.
            string[] entFolderArray= Directory.GetDirectories( Directory.GetCurrentDirectory());
            string fileName,fileExtension;
            //遍历近企一体化产品文件夹
            foreach (var entPath in entFolderArray)
            {
                //删除不是报表场景的dll
                foreach (var filePath in  Directory.GetFiles(entPath))
                {
                    fileName = Path.GetFileName(filePath);
                    fileExtension = Path.GetExtension(filePath);
                    // A file survives only if its name contains "Quabevo.View.Report.", is longer
                    // than 22 characters and ends in ".dll"; the extension check is
                    // case-sensitive, so ".DLL" files are deleted.
                    if (!fileName.Contains("Quabevo.View.Report.") || fileName.Length<=22 || fileExtension != ".dll") 
                    {
                        File.Delete(filePath);
                    }
                }
                //删除多语言文件夹
                foreach (var languageFolder in Directory.GetDirectories(entPath))
                {
                    // Recursive delete removes every subfolder with its contents, not only
                    // language folders.
                    Directory.Delete(languageFolder,true);
                }
            }
        }
    }
}
