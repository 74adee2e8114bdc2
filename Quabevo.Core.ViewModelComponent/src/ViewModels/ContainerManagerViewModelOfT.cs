/*
 * Abstract base for a list manager that keeps its status-specific child list managers in a
 * dictionary keyed by Status, and shows a screen by activating it as the active item. Leaving is
 * allowed unless the active item is a detail view whose own CanLeave refuses. The message pop-up
 * panel is read by reflection from the main window's DataContext.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Infrastructure;
using Caliburn.Micro;

namespace Quabevo.Core.ViewModelComponent.ViewModels
{
	/// <summary>
	///     通知状态视图的管理Shell类
	/// </summary>
	/// <typeparam name="T">实体类型</typeparam>
	public abstract class ContainerManagerViewModel<T> : ListManagerViewModel<T>, IContainerManagerViewModel
		where T : Entity
	{
		private string _selectMarkName;
		public abstract IListManagerViewModel ListManagerViewModel { get; }

		public object GetActiveItem()
		{
			return ActiveItem;
		}

		public string SelectMarkName
		{
			get { return _selectMarkName; }
		}

		/// <summary>
		///     获取视图管理器
		/// </summary>
		/// <param name="listManagerViewType">视图管理类型</param>
		/// <returns>视图管理器</returns>
		public virtual IScreenViewModel GetListManagerViewModel( Status listManagerViewType )
		{
			// Returns null rather than throwing when no manager is stored for the given status in
			// the protected ListManagerViewModels dictionary.
			return !ListManagerViewModels.ContainsKey( listManagerViewType ) ? null : ListManagerViewModels[listManagerViewType];
		}

		public virtual void ShowScreenInMe( IScreenViewModel screen )
		{
			ActivateItem( screen );
		}

		public virtual bool CanLeave( bool isExit = false )
		{
			// A null active item, or any active item that is not an IDetailViewModel, allows
			// leaving at once; otherwise the detail view decides through its own CanLeave, with
			// isExit passed through.
			return !( ( ActiveItem ) is IDetailViewModel ) || ( ( object ) ActiveItem ).SaftyGetProperty( ( IDetailViewModel detail )
				=> detail.CanLeave( isExit ) );
		}

		public override PopUpPanelControl MessagePopUpPanel
		{
			get
			{
				// Looks up a property named MessagePopUpPanel on the main window's DataContext by
				// reflection, so the shell's concrete type need not be known here; the as-cast
				// yields null if the value is not a PopUpPanelControl.
				object obj = Application.Current.MainWindow.DataContext;
				return obj.GetType().GetProperty( "MessagePopUpPanel" ).GetValue( obj, BindingFlags.Public, null, null, null ) as
				       PopUpPanelControl;
			}
		}

		/// <summary>
		///     管理的视图集合
		/// </summary>
		protected readonly IDictionary<Status, IStatusListManagerViewModel> ListManagerViewModels
			= new Dictionary<Status, IStatusListManagerViewModel>( 2 );
	}
}
