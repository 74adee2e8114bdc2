using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public interface ICustomOutPutRepository
    {
        /// <summary>
        /// 读取系统定制的默认模板
        /// </summary>
        /// <param name="ModuleType">模块</param>
        /// <returns>定制模板</returns>
        PrintTemplateInfo GetDBDefaultCustomPrintTemplate(string ModuleType);

        /// <summary>
        /// 读取默认模板
        /// </summary>
        /// <param name="ModuleType">模块</param>
        /// <returns>定制模板</returns>
        PrintTemplateInfo GetDefaultCustomPrintTemplate(string ModuleType);

        /// <summary>
        /// 插入模板
        /// </summary>
        /// <param name="_printTemplate">模板</param>
        void InsertPrintTemplate(PrintTemplateInfo _printTemplate);

        /// <summary>
        /// 更新模板
        /// </summary>
        /// <param name="_printTemplate">模板</param>
        void UpdatePrintTemplate(PrintTemplateInfo _printTemplate);

        /// <summary>
        /// 删除模板
        /// </summary>
        /// <param name="_printTemplate">模板</param>
        void DeletePrintTemplate(PrintTemplateInfo _printTemplate);

        /// <summary>
        /// 删除模板根据名字
        /// </summary>
        /// <param name="TemplateName">模板名字</param>
        void DeletePrintTemplate(string TemplateName);

    }
}
