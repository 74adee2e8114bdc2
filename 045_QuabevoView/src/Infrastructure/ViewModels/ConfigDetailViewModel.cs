using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quabevo.View.Infrastructure.ViewModels
{
    /// <summary>
    /// Base for small config dialogs. Save and Cancel both close the dialog. Enter saves and Escape
    /// cancels.
    /// </summary>
    public abstract class ConfigDetailViewModel<T> : DetailViewModel<T> where T : Quabevo.Data.Entity.Entity
    {
        public abstract string ModuleName { get; }
        protected abstract void SetCurrentInfo(bool isNew, long id);

        /// <summary>
        /// No record handed in is a new one, a record is modified (unless the caller chose the
        /// mode); the record itself is built or fetched by SetCurrentInfo.
        /// </summary>
        public override void Init(object info, System.Action<object> actionWhenTryClose)
        {
            var entity = info as Entity;
            if (DetailViewModelMode == default(DetailViewModelMode))
            {
                DetailViewModelMode = entity == null ? DetailViewModelMode.New : DetailViewModelMode.Modify;
            }
            base.Init(info, actionWhenTryClose);
            SetCurrentInfo(DetailViewModelMode == DetailViewModelMode.New, entity == null ? 0 : entity.Id);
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
                // Force a lost-focus first so the value being typed reaches the bound property
                // before validation reads it.
                this.SimulateLostFocus();
                if (!this.IsValidatePassed(e))
                {
                    // If validation fails, the key is not marked handled here and the dialog stays
                    // open.
                    return;
                }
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
