/*
 * Supplies a contract detail view model that reuses all of ContractDetailViewModel's service
 * wiring but is always fixed to read-only mode when it is created.
 */
using Quabevo.View.Interface.Contract;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Service;

namespace Quabevo.View.Contract.ViewModels
{
    /// <summary>
    /// 局部查看合同协议ViewModel
    /// </summary>
    public class PartReadContractDetailViewModel : ContractDetailViewModel, IPartReadContractDetailViewModel
    {
        #region 构造函数
        public PartReadContractDetailViewModel(IContractService _contractService,
            IProdInfoService _prodInfoService, ICommonParamService _commonParamService)
            : base(_contractService, _prodInfoService, _commonParamService)
        {
            // This runs after the base constructor, so it replaces any mode the base set up, and
            // callers never have to choose a mode themselves.
            this.DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }
        #endregion
    }
}
