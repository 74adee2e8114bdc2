/*
 * Adds recovery and permanent deletion to a status list manager for recycled data. Recovery sets
 * the current item's status to Status.Eliminate through UpdateStatus with a confirmation message
 * key. Deletion removes the current item outright after the user confirms a warning dialog.
 */
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Core.ViewModelComponent.ViewModels
{
	/// <summary>
	///     通知状态视图的管理Shell类(回收)
	/// </summary>
	/// <typeparam name="T">实体类型</typeparam>
	public abstract class RecycleStatusListManagerViewModel<T> : StatusListManagerViewModel<T>,
	                                                             IRecycleStatusListManagerViewModel
		where T : Entity
	{
		#region IRecycleStatusListManagerViewModel Members

		/// <summary>
		///     回收数据
		/// </summary>
		public virtual void Recovery()
		{
			var item = GetCurrentInfo();
			if ( item == null )
				return;
			// An empty callback is passed, so no follow-up action is supplied to UpdateStatus.
			UpdateStatus( item, Status.Eliminate, "Message_ConfirmRecovery", () => { } );
		}

		#endregion

		/// <summary>
		///     删除数据
		/// </summary>
		public override void Delete()
		{
			var item = GetCurrentInfo();
			if ( item == null )
				return;
			var dlgResult = Special.Theme.Views.MessageDialogView.ShowWarning( SelfView, "Message_ConfirmDeleteThorough",
			                                                                   Special.Theme.Views.MessageDialogButton.OKCancel );
			// Only Cancel aborts; any other dialog result goes on to removal.
			if ( dlgResult == Special.Theme.Views.MessageDialogResult.Cancel )
				return;
			RemoveInfo( item );
			// Called after RemoveInfo, so anything it refreshes already sees the list without the
			// item.
			NotifyAll();
		}
	}
}
