/*
 * Changes confirmation for list selection so it passes the whole selected set to the selection
 * callback, and lets Cancel report null instead.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;


namespace Quabevo.Core.ViewModelComponent.ViewModels {
    public abstract class ReadOnlyMultiSelectionViewModel<T> : ReadOnlyListManagerViewModel<T>
        where T : NotifyEntity {

        #region ConfirmSelectedDatas
        /// <summary>
        /// 确认选择实体
        /// </summary>
        public override void ConfirmSelected() {
            // Passes a copy of SelectedInfos instead of the current entry.
            this.SelectedAction(GetSelectedInfos());
        }



        public virtual void Cancel() {
            // Reports null to the callback when one is set.
            if (SelectedAction != null)
                this.SelectedAction(null);
        }
        #endregion
    }
}
