/*
 * Dialog model that collects a cancellation reason and hands it back through the callback set by
 * SetConfirmAction. Save passes the entered text, Cancel passes null, and with no callback set
 * both do nothing. It loads no entity, so SetCurrentInfo is empty and ModuleName is null.
 */
using System;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.SaleOrderBill;
using Quabevo.View.Infrastructure.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using System.Linq.Expressions;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    public class CancelReceiveOrderCauseViewModel : ConfigDetailViewModel<Data.Entity.Entity>, ICancelReceiveOrderCauseViewModel
    {
        public override string DisplayName
        {
            get { return GetLanguageValue("CancelCause"); }
            // Assignments are ignored; the title always comes from the language key.
            set { }
        }

        private string _causeText;
        public string CauseText
        {
            get { return _causeText; }
            set
            {
                _causeText = value;
                NotifyOfPropertyChange(() => CauseText);
                // CanSave follows the text on every change, so a null or empty cause disables
                // saving.
                CanSave = _causeText.IsNotNullOrEmpty();
            }
        }

        private Action<string> _confirmAction;
        public void SetConfirmAction(Action<string> action)
        {
            _confirmAction = action;
        }

        public override string ModuleName
        {
            get { return null; }
        }

        protected override void SetCurrentInfo(bool isNew, long id)
        {
        }

        public override void Save()
        {
            if (_confirmAction != null)
            {
                _confirmAction(CauseText);
            }
        }

        public override void Cancel()
        {
            if (_confirmAction != null)
            {
                _confirmAction(null);
            }
        }
    }
}
