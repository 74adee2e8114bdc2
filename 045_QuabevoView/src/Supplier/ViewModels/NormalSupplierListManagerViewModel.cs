using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface;

namespace Quabevo.View.Supplier.ViewModels
{
	/// <summary>
	/// 供应商列表管理者
	/// The suppliers in use; the selection lists derive from it.
	/// </summary>
	class NormalSupplierListManagerViewModel : ListManagerViewModel<SupplierInfo>, INormalSupplierListManagerViewModel
	{
		protected ISysAdminParamService sysAdminParamService;
		protected ISupplierInfoService supplierInfoService;
		private List<string> _supplierNos;

		public NormalSupplierListManagerViewModel(ISysAdminParamService sysAdminParamService)
		{
			this.sysAdminParamService = sysAdminParamService;
			supplierInfoService = ClassFactory.GetInstance<ISupplierInfoService>();
		}

		/// <summary>
		/// 要导出的供应商
		/// </summary>
		public IList<SupplierInfo> ExportSuppliers { get; set; }

		/// <summary>
		/// 导出类别（"abc"：ABC分类）
		/// </summary>
		public string TypeName { get; set; }

		public override IContainerManagerViewModel ContainerViewModel
		{
			get { return ClassFactory.GetInstance<IContainerSupplierManagerViewModel>(); }
		}

		/// <summary>
		/// Loads only the suppliers with the given numbers; null loads all.
		/// </summary>
		public void InitializeData(List<string> supplierNos)
		{
			_supplierNos = supplierNos;
			InitData();
		}

		public void InitData()
		{
			LoadData(0, true);
		}

		public override void RetryLoadData()
		{
			InitData();
		}

		public virtual void LoadData(int page, bool isResetView = false)
		{
			var infos = supplierInfoService.GetSupplierInfosList();
			if (_supplierNos != null)
				infos = infos.Where(x => _supplierNos.Contains(x.SupplierNo));
			InitInfoCollectionView(infos.ToList());
			LoadDataCompleted();
		}
	}
}
