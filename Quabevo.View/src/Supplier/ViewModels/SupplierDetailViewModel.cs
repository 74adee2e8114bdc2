using System;
using System.Collections.Generic;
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
using Quabevo.Core.Common.SOACaller;
using Quabevo.Special.Theme.Views;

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
		protected ISerialNumService serialNumService;

		public SupplierDetailViewModel(ISysAdminParamService SysAdminParamRepository)
			: this(ClassFactory.GetInstance<ISupplierInfoService>(), SysAdminParamRepository, ClassFactory.GetInstance<ICommonParamService>())
		{ }

		public SupplierDetailViewModel(ISupplierInfoService supplierRepository, ISysAdminParamService SysAdminParamRepository, ICommonParamService _commonParamService)
			: this(supplierRepository, SysAdminParamRepository, _commonParamService, ClassFactory.GetInstance<ISerialNumService>())
		{ }

		public SupplierDetailViewModel(ISupplierInfoService supplierRepository, ISysAdminParamService SysAdminParamRepository, ICommonParamService _commonParamService, ISerialNumService _serialNumService)
		{
			supplierInfoService = supplierRepository;
			sysAdminParamService = SysAdminParamRepository;
			commonParamService = _commonParamService;
			serialNumService = _serialNumService;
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

		/// <summary>The supplier groups to choose from (CurrentInfo.GROUP_CODE holds the chosen one).</summary>
		public IList<SupplierGroupInfo> SupplierGroupInfos { get; set; }

		public bool IsSameNoInNormal { get; set; }
		public bool IsSameNoInRecycle { get; set; }
		private bool _isSameInNormal;
		/// <summary>The name is taken by a supplier in use; the view's tip beside the name shows it.</summary>
		public bool IsSameInNormal
		{
			get { return _isSameInNormal; }
			set { _isSameInNormal = value; NotifyOfPropertyChange(() => IsSameInNormal); }
		}
		public bool IsSameInRecycle { get; set; }

		public override void LoadNewInfo()
		{
			CurrentInfo = new SupplierInfo { SupplierNo = serialNumService.GetPrimaryNo(SystemModule.Supplier), ContacterInfos = new List<ContacterInfo>() };
			LoadContacters();
		}

		public override void LoadModifyInfo()
		{
			base.LoadModifyInfo();
			LoadRelativeEntity(_currentInfo);
		}

		public override void LoadReadOnlyInfo(object info)
		{
			base.LoadReadOnlyInfo(info);
			LoadRelativeEntity(_currentInfo);
		}

		/// <summary>
		/// A supplier row of the list holds only the listed columns and no contacters: the stored supplier with its
		/// contacters is edited instead, so that saving keeps what the list did not read.
		/// </summary>
		public override void LoadRelativeEntity(object obj, Action requestCompleted = null)
		{
			var info = obj as SupplierInfo;
			if (info != null && info.ContacterInfos == null)
			{
				var stored = info.Id > 0 || info.SupplierNo != null ? supplierInfoService.GetMirror(info, false) : null;
				_currentInfo = supplierInfoService.GetRelativeEntity(stored ?? info);
			}
			if (_currentInfo != null)
				LoadContacters();
			base.LoadRelativeEntity(obj, requestCompleted);
		}

		/// <summary>
		/// Fills the contacters (one empty row to type into when there are none; Save drops empty rows) and the
		/// supplier custom property names.
		/// </summary>
		private void LoadContacters()
		{
			ContacterInfos = new ObservableCollection<ContacterInfo>(CurrentInfo.ContacterInfos ?? Enumerable.Empty<ContacterInfo>());
			if (ContacterInfos.Count == 0)
				ContacterInfos.Add(new ContacterInfo());
			NotifyOfPropertyChange(() => ContacterInfos);
			SupplierGroupInfos = supplierInfoService.GetSupplierGroupInfos().ToList();
			NotifyOfPropertyChange(() => SupplierGroupInfos);
			var customPropService = ClassFactory.GetInstance<ICustomPropService>();
			if (customPropService != null)
			{
				SupplierCustomPropInfos = new ObservableCollection<CustomPropInfo>(customPropService.SupplierCustomPropInfos);
				NotifyOfPropertyChange(() => SupplierCustomPropInfos);
			}
		}

		/// <summary>
		/// A contacter marked main needs a name; with none marked, SetDefaultMainContacter marks the first one.
		/// </summary>
		protected bool ChkMainContacterName()
		{
			return ContacterInfos.Where(x => !x.IsNull && x.IsMain).All(x => x.ContacterName.IsNotNullOrEmpty());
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

		public override void Save()
		{
			// Save is abandoned silently at each failed check below, and nothing is persisted. The
			// checks run in order: main contacter, field errors, duplicates, attachment upload,
			// then group lookup.
			if (!ChkMainContacterName())
			{
				return;
			}
			//检查数据
			CheckError();
			CurrentInfo.UIAttachmentInfos = AttachmentInfos;

			if (HasError)
			{
				return;
			}
			if (IsSameNoInNormal || IsSameNoInRecycle || IsSameInNormal || IsSameInRecycle)
			{
				return;
			}
			//上传附件
			if (!SaveAttachment(UrlHelper.DocumentPath))
			{
				return;
			}

			this.SetDefaultMainContacter();

			// The contacter list is rebuilt from the UI collection. Rows whose IsNull is set are
			// dropped. The main contacter's name and mobile are copied onto the supplier record.
			_currentInfo.ContacterInfos.Clear();
			foreach (var contacter in this.ContacterInfos)
			{
				if (contacter.IsMain)
				{
					_currentInfo.ContacterName = contacter.ContacterName;
					_currentInfo.Mobie = contacter.Mobie;
				}

				//清楚前后空格
				if (contacter.Email.IsNotNullOrEmpty())
				{
					contacter.Email = contacter.Email.Trim();
				}
				if (!contacter.IsNull)
					_currentInfo.ContacterInfos.Add(contacter);
			}
			_currentInfo.UIComSite.Clear();
			// Sites are joined with commas, so the sites "A" and "B" give "A,B". With no sites the
			// value stays an empty string.
			_currentInfo.ComSite = string.Empty;
			foreach (var item in this.ComSites)
			{
				_currentInfo.ComSite += item.Site + ",";
			}

			if (_currentInfo.ComSite != null && _currentInfo.ComSite.EndsWith(","))
			{
				_currentInfo.ComSite = _currentInfo.ComSite.TrimEnd(',');
			}

			if (this.CurrentInfo.ProvinceCode == null)
			{
				this.CurrentInfo.ProvinceText = null;
			}
			if (this.CurrentInfo.CityCode == null)
			{
				this.CurrentInfo.CityText = null;
			}
			if (this.CurrentInfo.GroupInfo != null)
			{
				// The group is looked up again by its code before saving, so the stored group is
				// the current one. If the group is missing, the save is stopped with a warning.
				var group = supplierInfoService.GetSupplierGroupInfoByCode(CurrentInfo.GroupInfo.GroupCode);
				if (group != null)
				{
					CurrentInfo.GroupInfo = group;
					CurrentInfo.GROUP_CODE = this.CurrentInfo.GroupInfo.GroupCode;
				}
				else
				{
					MessageDialogView.ShowDialog(this.SelfView, "选择的分组不存在，请重新选择！", MessageDialogButton.OK, MessageDialogImage.Warning);
					return;
				}
			}
			if (this.CurrentInfo.GroupInfo != null)
			{
				if (this.CurrentInfo.GroupInfo.IsDemo == true)
				{
					this.CurrentInfo.IsDemo = true;
				}
			}

			var customPropService = ClassFactory.GetInstance<ICustomPropService>();
			customPropService.SaveInfos(this.SupplierCustomPropInfos);

			CurrentInfo.ResetObservableCollection();
			// The status is set to Normal just before saving. The Edit branch below then checks it
			// after Save, so it sends the record to the recycle list only if the service changed
			// the status.
			_currentInfo.Status = Status.Normal;
			supplierInfoService.Save(_currentInfo);
			if (DetailViewModelMode == Core.ViewModelComponent.ViewModels.DetailViewModelMode.Modify)
			{
				if (_currentInfo.Status == Status.Normal)
				{
					var svm = ClassFactory.GetInstance<INormalSupplierListManagerViewModel>();
					svm.RemoveInfo(_currentInfo);
					svm.AddInfo(_currentInfo);
				}
				else
				{
					var svm = ClassFactory.GetInstance<IRecycleSupplierListManagerViewModel>();
					svm.RemoveInfo(_currentInfo);
					svm.AddInfo(_currentInfo);
				}
			}

			if (this.CurrentInfo.Rank != null)
			{
				var ranks = commonParamService.GetParams(CommonParamType.RankParam, false);
				// If the rank name typed in is not yet among the rank params, it is added as a new
				// RankParam so it can be chosen next time.
				var thisCount = ranks.Count(tr => tr.ParamName == this.CurrentInfo.Rank);
				if (thisCount == 0)
				{
					var firstR = commonParamService.GetParams(CommonParamType.RankParam, false).OrderBy(tr => tr.OrderNo).FirstOrDefault();
					var newR = new CommonParam()
					{
						OrderNo = (ranks.Max(tr => tr.OrderNo) ?? 0) + CommonParam.OrderNoStep,
						ParamTypeEnum = CommonParamType.RankParam,
						ParamName = this.CurrentInfo.Rank,
					};
					commonParamService.Save(newR);
				}
			}

			// A new supplier joins the list before the close callback, which may read the list
			// again (then the fresh rows hold it once).
			if (this.DetailViewModelMode == Core.ViewModelComponent.ViewModels.DetailViewModelMode.New)
			{
				var svm = ClassFactory.GetInstance<INormalSupplierListManagerViewModel>();
				svm.AddInfo(_currentInfo);
			}

			// The close callback runs after everything has been persisted, so the caller receives
			// the saved CurrentInfo.
			_savedSuccess = true;
			if (ActionWhenTryClose != null)
			{
				ActionWhenTryClose(CurrentInfo);
			}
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
