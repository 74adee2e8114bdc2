using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Supplier.Views;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.View.Interface;
using Quabevo.Core.Common;
using Caliburn.Micro;
using Quabevo.Shell.Interface.ViewModels;
using System.Windows.Media.Animation;

namespace Quabevo.View.Supplier.ViewModels
{
	/// <summary>
	/// This is the compact supplier editor. It reuses the full detail view model, but its Save also
	/// refreshes the supplier lists and records any rank it has not seen before.
	/// </summary>
	class SupplierDetailMiniViewModel : SupplierDetailViewModel, ISupplierDetailMiniViewModel    
	{
		public bool IsPopupView { get; set; }

		public SupplierDetailMiniViewModel(ISupplierInfoService supplierRepository, ISysAdminParamService SysAdminParamRepository, ICommonParamService _commonParamService)
			: base(supplierRepository, SysAdminParamRepository, _commonParamService)
		{ }

		private SupplierGroupInfo _groupInfo;

		/// <summary>
		/// 新增时的默认分组
		/// </summary>
		public void InitGroupInfo(SupplierGroupInfo groupInfo)
		{
			_groupInfo = groupInfo;
		}

		public override void LoadNewInfo()
		{
			base.LoadNewInfo();
			if (_groupInfo != null)
			{
				CurrentInfo.GroupInfo = _groupInfo;
				CurrentInfo.GROUP_CODE = _groupInfo.GroupCode;
				CurrentInfo.GroupName = _groupInfo.GroupName;
			}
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
			// The status is set to None just before saving. The Edit branch below then checks it
			// after Save, so it sends the record to the recycle list only if the service changed
			// the status.
			_currentInfo.Status = Status.None;
			supplierInfoService.Save(_currentInfo);
			if (DetailViewModelMode == Core.ViewModelComponent.ViewModels.DetailViewModelMode.Modify)
			{
				if (_currentInfo.Status == Status.None)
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
				var ranks = commonParamService.GetParams("RankParam", false);
				// If the rank name typed in is not yet among the rank params, it is added as a new
				// RankParam so it can be chosen next time.
				var thisCount = ranks.Count(tr => tr.ParamName == this.CurrentInfo.Rank);
				if (thisCount == 0)
				{
					var firstR = commonParamService.GetParams("RankParam", false).OrderBy(tr => tr.OrderNo).FirstOrDefault();
					var newR = new CommonParam()
					{
						OrderNo = (ranks.Max(tr => tr.OrderNo) ?? 0) + CommonParam.OrderNoStep,
						PARAM_TYPE = "RankParam",
						ParamName = this.CurrentInfo.Rank,
					};
					commonParamService.Save(newR);
				}
			}

			// The close callback runs after everything has been persisted, so the caller receives
			// the saved CurrentInfo.
			if (ActionWhenTryClose != null)
			{
				ActionWhenTryClose(CurrentInfo);
			}

			if (this.DetailViewModelMode == Core.ViewModelComponent.ViewModels.DetailViewModelMode.New)
			{
				var svm = ClassFactory.GetInstance<INormalSupplierListManagerViewModel>();
				svm.AddInfo(_currentInfo);
			}
		}

		public override void Cancel()
		{
			// As a popup, the editor closes through the base Cancel. Otherwise it is hosted in the
			// shell's selection area, and that area is closed instead.
			if (IsPopupView)
			{
				base.Cancel();
			}
			else
			{
				ClassFactory.GetInstance<IShellViewModel>().CloseSelectionContentControl();
			}
		}


		protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
		{
			base.ChangeActiveItem(newItem, closePrevious);
			// Each new child screen slides in from the right.
			BeginExpandAnimation();
		}

		public ContentControl ActiveItemControl
		{
			get
			{
				SupplierDetailMiniView view = this.GetView() as SupplierDetailMiniView;
				// This assumes the view is a SupplierDetailMiniView. Any other view gives null
				// here and a NullReferenceException on the next access.
				return view.ActiveItem;
			}
		}

		/// <summary>
		/// Moves the child panel's X offset from 760 to 0 over lastTime milliseconds, with ease-in
		/// over the first 25% and ease-out over the last 25%. ActiveItem's RenderTransform must be
		/// a TransformGroup whose first child is a TranslateTransform.
		/// </summary>
		void BeginExpandAnimation(double lastTime = 1000)
		{
			Storyboard sb = new Storyboard();
			DoubleAnimation daFrom = new DoubleAnimation();
			daFrom.Duration = new Duration(TimeSpan.FromMilliseconds(lastTime));
			daFrom.From = 760;
			daFrom.To = 0;
			daFrom.AccelerationRatio = 0.25;
			daFrom.DecelerationRatio = 0.25;
			sb.Children.Add(daFrom);

			Storyboard.SetTarget(daFrom, ActiveItemControl);
			Storyboard.SetTargetProperty(daFrom, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(TranslateTransform.X)"));

			sb.Begin();
		}
		/// <summary>
		/// This is the reverse of the expand animation: the offset goes from 0 to 760, sliding the
		/// panel back out to the right.
		/// </summary>
		void BeginCollapseAnimation(double lastTime = 1000)
		{
			Storyboard sb = new Storyboard();
			DoubleAnimation daFrom = new DoubleAnimation();
			daFrom.Duration = new Duration(TimeSpan.FromMilliseconds(lastTime));
			daFrom.From = 0;
			daFrom.To = 760;
			daFrom.AccelerationRatio = 0.25;
			daFrom.DecelerationRatio = 0.25;
			sb.Children.Add(daFrom);

			Storyboard.SetTarget(daFrom, ActiveItemControl);
			Storyboard.SetTargetProperty(daFrom, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(TranslateTransform.X)"));

			sb.Begin();
		}
	}
}
