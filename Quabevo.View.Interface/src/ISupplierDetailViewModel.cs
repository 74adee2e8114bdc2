using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 供应商详情
    /// </summary>
    public interface ISupplierDetailViewModel : IDetailViewModel
	{
        /// <summary>
        /// 刷新属性Infos PropInfos
        /// </summary>
		void RefreshPropInfos();
	}
}
