using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface;

namespace Quabevo.View.Supplier.ViewModels
{
	/// <summary>
	/// 供应商详情
	/// Supplier detail; the read screen and the compact editor derive from it and do the saving.
	/// </summary>
	class SupplierDetailViewModel : DetailViewModel<SupplierInfo>, ISupplierDetailViewModel
	{
		protected ISupplierInfoService supplierInfoService;
		protected ISysAdminParamService sysAdminParamService;
		protected ICommonParamService commonParamService;

		public SupplierDetailViewModel(ISysAdminParamService SysAdminParamRepository)
			: this(ClassFactory.GetInstance<ISupplierInfoService>(), SysAdminParamRepository, ClassFactory.GetInstance<ICommonParamService>())
		{ }

		public SupplierDetailViewModel(ISupplierInfoService supplierRepository, ISysAdminParamService SysAdminParamRepository, ICommonParamService _commonParamService)
		{
			supplierInfoService = supplierRepository;
			sysAdminParamService = SysAdminParamRepository;
			commonParamService = _commonParamService;
		}

		public override IContainerManagerViewModel ContainerViewModel
		{
			get { return ClassFactory.GetInstance<IContainerSupplierManagerViewModel>(); }
		}

		/// <summary>Contacters shown for editing; Save copies them back onto the supplier.</summary>
		public ObservableCollection<ContacterInfo> ContacterInfos { get; set; } = new ObservableCollection<ContacterInfo>();

		/// <summary>Company web sites shown for editing; Save joins them into ComSite.</summary>
		public ObservableCollection<ComSiteItem> ComSites { get; set; } = new ObservableCollection<ComSiteItem>();

		public ObservableCollection<AttachmentInfoOfBill> AttachmentInfos { get; set; } = new ObservableCollection<AttachmentInfoOfBill>();

		public ObservableCollection<CustomPropInfo> SupplierCustomPropInfos { get; set; } = new ObservableCollection<CustomPropInfo>();

		public bool IsSameNoInNormal { get; set; }
		public bool IsSameNoInRecycle { get; set; }
		public bool IsSameInNormal { get; set; }
		public bool IsSameInRecycle { get; set; }

		public override void LoadNewInfo()
		{
			CurrentInfo = new SupplierInfo();
			LoadContacters();
		}

		public override void LoadModifyInfo()
		{
			LoadContacters();
		}

		private void LoadContacters()
		{
			ContacterInfos = new ObservableCollection<ContacterInfo>(CurrentInfo.ContacterInfos ?? Enumerable.Empty<ContacterInfo>());
			NotifyOfPropertyChange(() => ContacterInfos);
		}

		/// <summary>
		/// A supplier that has contacters needs a named main contacter.
		/// </summary>
		protected bool ChkMainContacterName()
		{
			var rows = ContacterInfos.Where(x => !x.IsNull).ToList();
			return rows.Count == 0 || rows.Any(x => x.IsMain && x.ContacterName.IsNotNullOrEmpty());
		}

		/// <summary>
		/// Marks the first filled contacter as main when none is.
		/// </summary>
		protected void SetDefaultMainContacter()
		{
			if (ContacterInfos.Any(x => x.IsMain))
				return;
			var first = ContacterInfos.FirstOrDefault(x => !x.IsNull);
			if (first != null)
				first.IsMain = true;
		}

		/// <summary>
		/// Looks the supplier number and name up among the suppliers in use.
		/// </summary>
		protected void CheckError()
		{
			IsSameNoInNormal = supplierInfoService.CheckIsSameCustomNoInNormal(CurrentInfo);
			IsSameInNormal = supplierInfoService.CheckIsSameInNormal(CurrentInfo);
		}

		/// <summary>
		/// Copies the attachments into the supplier's folder under <paramref name="path"/>.
		/// </summary>
		protected bool SaveAttachment(string path)
		{
			var savePath = Path.Combine(path, CurrentInfo.SupplierNo ?? string.Empty);
			Directory.CreateDirectory(savePath);
			foreach (var t in AttachmentInfos.Where(x => x.InfoPath.IsNotNullOrEmpty() && File.Exists(x.InfoPath)))
			{
				var target = Path.Combine(savePath, Path.GetFileName(t.InfoPath));
				if (target != t.InfoPath)
					File.Copy(t.InfoPath, target, true);
			}
			return true;
		}
	}

	/// <summary>One company web site row.</summary>
	public class ComSiteItem
	{
		public string Site { get; set; }
	}
}
