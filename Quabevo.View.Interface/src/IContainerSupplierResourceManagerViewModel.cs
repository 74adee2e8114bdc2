using System;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.View.Interface.SupplierResource;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 容器资源管理者
    /// </summary>
    public interface IContainerSupplierResourceManagerViewModel : IContainerManagerViewModel
    {
        /// <summary>
        /// 网站交互内存管理错误
        /// </summary>
        bool IsNetWorkError{get;set;}

        /// <summary>
        /// 显示网站交互页面
        /// </summary>
        /// <param name="webInteractionView"></param>
        /// <param name="backModuleName"></param>
        void ShowWebInteractionView(Action<IWebInteractionView> webInteractionView,string backModuleName = null);

        /// <summary>
        /// 显示新供应商
        /// </summary>
        void ShowRecommandSupplierListView();

        /// <summary>
        /// 显示自己关注的供应商
        /// </summary>
        /// <param name="backModuleName"></param>
        void ShowSubscribeSupplierEditView(string backModuleName);

        /// <summary>
        /// 显示自己关注的供应商明细
        /// </summary>
        void ShowSubscribeSupplierDetailView(string supplierLoginName,string backModuleName);
    }
}
