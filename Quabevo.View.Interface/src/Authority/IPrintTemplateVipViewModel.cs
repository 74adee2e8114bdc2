/*
 * Contract for the VIP print-template list: UpdateModuleListAction refreshes the VIP center's
 * module list, and CheckVipAction runs its action once the VIP check passes.
 */
using System;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Authority
{
    public interface IPrintTemplateVipViewModel : IListManagerViewModel
    {
        /// <summary>
        /// vip中心更新模块列表动作
        /// </summary>
        Action UpdateModuleListAction { get; set; }

        /// <summary>
        /// 检验是否为vip的动作
        /// </summary>
        /// <param name="action">检验通过后的动作，传过来是传值，要小心搭配</param>
        void CheckVipAction(Action action);

        
    }
}
