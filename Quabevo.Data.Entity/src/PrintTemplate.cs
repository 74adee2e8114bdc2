/*
 * Describes one print template file for a bill module and builds such an entry from a file found
 * on disk. SetPrintTemplate derives the names and a relative path from the file and the module
 * type. AbTemplatePath prefixes that relative path with UrlHelper.DocumentPath, and ToString gives
 * the name to display.
 */
using System;
using System.IO;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 单据打印模板地址
    /// </summary>
    public class PrintTemplate : NotifyEntity
    {
        #region 单据打印模板地址

        private string _moduletype;
        /// <summary>
        /// 模块类别
        /// </summary>
        public string ModuleType { get { return _moduletype; } set { _moduletype = value; NotifyOfPropertyChange(() => ModuleType); } }

        private string _templateName;
        /// <summary>
        /// 选择模板的名称
        /// </summary>
        public string TemplateName { get { return _templateName; } set { _templateName = value; NotifyOfPropertyChange(() => TemplateName); } }

        /// <summary>
        /// TemplatePath is relative. AbTemplatePath joins it to UrlHelper.DocumentPath by plain
        /// concatenation with no separator added, and as a computed property it raises no
        /// notification when TemplatePath changes.
        /// </summary>
        private string _templatePath;
        /// <summary>
        /// 文件地址
        /// </summary>
        public string TemplatePath { get { return _templatePath; } set { _templatePath = value; NotifyOfPropertyChange(() => TemplatePath); } }
        
        /// <summary>
        /// 文件绝对地址
        /// </summary>
        public string AbTemplatePath { get { return UrlHelper.DocumentPath + TemplatePath; } }

        private bool _isDefault;
        /// <summary>
        /// 是否为默认
        /// </summary>
        public bool IsDefault { get { return _isDefault; } set { _isDefault = value; NotifyOfPropertyChange(() => IsDefault); } }

        private string _diaplaytemplateName;
        /// <summary>
        /// 模板名字展示
        /// </summary>
        public string DispalyTemplateName { get { return _diaplaytemplateName; } set { _diaplaytemplateName = value; NotifyOfPropertyChange(() => DispalyTemplateName); } }

        public bool IsNew { set; get; }

        #endregion

        /// <summary>
        /// Falls back to TemplateName only when DispalyTemplateName is null; an empty display name
        /// is returned as it is.
        /// </summary>
        public override string ToString()
        {
            return DispalyTemplateName ?? TemplateName;
        }


        public override void ResetObservableCollection()
        {
        }


        public static PrintTemplate SetPrintTemplate(FileInfo file, string moduleType, string ext)
        {
            // Only the text before the first underscore selects the folder. With no underscore the
            // whole module type is used, and a null moduleType throws.
            var printTemplateType = moduleType.Split('_');//根据模块获取模板类型
            // Example: file "Order.xls", moduleType "Purchase_Order" and ext ".xls" give
            // TemplateName "Order" and TemplatePath QuabevoData\Template\Purchase\Order.xls.
            // Replace removes every occurrence of ext in the name, not only the trailing one, and
            // IsDefault and IsNew stay false.
            var entity = new PrintTemplate()
            {
                ModuleType = moduleType,
                TemplateName = file.Name.Replace(ext, ""),
                DispalyTemplateName = file.Name.Replace(ext, ""),
                TemplatePath = string.Format("QuabevoData\\Template\\{1}\\{0}", file.Name, printTemplateType[0]),
                AddedTime = file.CreationTime
            };

            return entity;
        }
    }
}
