using System.Windows;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.View.Interface.Receiver
{
    /// <summary>
    /// 收料记录ListManager接口
    /// </summary>
    public interface IReceiverBillListManagerViewModel : IListManagerViewModel, IListManagerItemChange
    {
        /// <summary>
        /// 初始化查询Project下拉
        /// </summary>
        void InitSearchProject();

        /// <summary>
        /// 修改集合实体基本属性
        /// </summary>
        /// <param name="projectOldName"></param>
        /// <param name="projectNewName"></param>
        /// <param name="propertyName"></param>
        void ModifyCollectionInfo(string projectOldName, string projectNewName, string propertyName = "ProjectName");

        /// <summary>
        /// 是否可以删除项目
        /// </summary>
        /// <param name="projectName"></param>
        /// <returns></returns>
        bool CanDeleteProject(string projectName);
    }
}
