/*
 * Compact supplier editor built on SupplierDetailViewModel. A caller may call InitGroupInfo before
 * LoadNewInfo, and each new record then starts in that group. Cancel either uses the base cancel
 * or closes the shell's selection content control, depending on IsPopupView. Each change of active
 * item slides the new item's host control in from the right.
 */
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
	/// This is the compact supplier editor. It reuses the full detail view model and its Save (which
	/// also refreshes the supplier lists and records any rank it has not seen before).
	/// </summary>
	class SupplierDetailMiniViewModel : SupplierDetailViewModel, ISupplierDetailMiniViewModel    
	{
		public bool IsPopupView { get; set; }

		public SupplierDetailMiniViewModel(ISupplierInfoService supplierRepository, ISysAdminParamService SysAdminParamRepository, ICommonParamService _commonParamService)
			: base(supplierRepository, SysAdminParamRepository, _commonParamService)
		{ }

		/// <summary>
		/// Stays set across later LoadNewInfo calls until InitGroupInfo replaces it; null means no
		/// default group.
		/// </summary>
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
				// The group object, code and name are all copied so the three stay consistent on
				// the new record.
				CurrentInfo.GroupInfo = _groupInfo;
				CurrentInfo.GROUP_CODE = _groupInfo.GroupCode;
				CurrentInfo.GroupName = _groupInfo.GroupName;
			}
		}

		public override void Cancel()
		{
			// IsPopupView defaults to false, so unless a caller sets it, Cancel closes the shell's
			// selection content control.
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
			// Runs after the base switch, so ActiveItemControl already hosts the new item.
			BeginExpandAnimation();
		}

		public ContentControl ActiveItemControl
		{
			get
			{
				// The view must be a SupplierDetailMiniView; otherwise the as-cast yields null and
				// reading ActiveItem throws.
				SupplierDetailMiniView view = this.GetView() as SupplierDetailMiniView;
				return view.ActiveItem;
			}
		}

		void BeginExpandAnimation(double lastTime = 1000)
		{
			Storyboard sb = new Storyboard();
			DoubleAnimation daFrom = new DoubleAnimation();
			daFrom.Duration = new Duration(TimeSpan.FromMilliseconds(lastTime));
			// Slides from an X offset of 760 to 0 over lastTime ms; with the 0.25 ratios and the
			// default 1000 ms, it speeds up over the first 250 ms and slows over the last 250 ms.
			daFrom.From = 760;
			daFrom.To = 0;
			daFrom.AccelerationRatio = 0.25;
			daFrom.DecelerationRatio = 0.25;
			sb.Children.Add(daFrom);

			Storyboard.SetTarget(daFrom, ActiveItemControl);
			// The control's RenderTransform must be a TransformGroup whose first child is a
			// TranslateTransform, or the storyboard cannot resolve this path.
			Storyboard.SetTargetProperty(daFrom, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(TranslateTransform.X)"));

			sb.Begin();
		}
		/// <summary>
		/// Mirror of the expand animation: moves the control from offset 0 out to 760.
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
