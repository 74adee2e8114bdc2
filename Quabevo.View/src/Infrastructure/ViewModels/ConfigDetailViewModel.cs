/*
 * Base for configuration detail dialogs: a subclass names its module and supplies SetCurrentInfo,
 * which the load methods call to produce or refresh the record. Save and Cancel both close the
 * dialog, and KeyDown maps Enter to a validated save and Escape to cancel.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public abstract class ConfigDetailViewModel<T> : DetailViewModel<T> where T : Quabevo.Data.Entity.Entity
    {
        public abstract string ModuleName { get; }
        protected abstract void SetCurrentInfo(bool isNew, long id);

        /// <summary>
        /// A new record comes from SetCurrentInfo; a record handed to Init is the one edited.
        /// </summary>
        public override void LoadNewInfo()
        {
            SetCurrentInfo(true, 0);
            base.LoadNewInfo();
        }

        /// <summary>
        /// The handed-in record is shown until SetCurrentInfo has fetched the stored one by its id.
        /// </summary>
        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();
            if (CurrentInfo != null)
                SetCurrentInfo(false, CurrentInfo.Id);
        }

        private bool _isNameSame;
        public bool IsNameSame
        {
            get
            {
                return _isNameSame;
            }
            set
            {
                _isNameSame = value;
                NotifyOfPropertyChange(() => this.IsNameSame);
            }
        }
        public override void Save()
        {
            // TryClose follows base.Save directly, so an override that skips this method decides
            // for itself when to close.
            base.Save();
            this.TryClose();
        }
        public override void Cancel()
        {
            this.TryClose();
        }
        public void KeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Validation runs after SimulateLostFocus; a failed check returns without marking
                // the key handled.
                this.SimulateLostFocus();
                if (!this.IsValidatePassed(e))
                {
                    return;
                }
                // Save is virtual, so a subclass override runs here.
                this.Save();
                e.Handled = true;
            }
            if (e.Key == Key.Escape)
            {
                this.Cancel();
                e.Handled = true;
            }
        }
    }
}
