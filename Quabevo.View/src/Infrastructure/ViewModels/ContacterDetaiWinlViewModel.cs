/*
 * Adds one new contact to a supplier that is passed in through Init. Init reloads the supplier
 * through the supplier service, creates an empty ContacterInfo, exposes it in a one-item
 * collection and watches its ContacterName so the save binding updates. Save trims the email and
 * appends the contact to the supplier. If the supplier has no main contact, Save marks the new one
 * as main and copies its name and mobile onto the matching entry of the shared supplier list. It
 * then persists the supplier and closes. Init must run first, because Save relies on the supplier
 * and contact that Init sets.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface.Infrastructure;
namespace Quabevo.View.Infrastructure.ViewModels
{
    internal sealed class ContacterDetaiWinlViewModel : DetailViewModel<ContacterInfo>, IContacterDetaiWinlViewModel

    {
        /// <summary>
        /// Reloads the supplier in Init and persists it in Save.
        /// </summary>
        public ISupplierInfoService _supplierService;
        /// <summary>
        /// Holds the copy returned by GetMirror, not the instance passed to Init; it stays null
        /// when Init receives anything other than a SupplierInfo.
        /// </summary>
        private SupplierInfo _supplierInfo;

        public ContacterDetaiWinlViewModel(ISupplierInfoService supplierService)
        {
            _supplierService = supplierService;
        }

        public override bool CanSave
        {
            get
            {
                // The Init subscription raises a change for this property whenever the name
                // changes, so the binding re-reads it.
                return _currentInfo != null &&
                    _currentInfo.ContacterName.IsNotNullOrEmpty();
            }
            set
            {
                // The getter above never reads this value back.
                base.CanSave = value;
            }
        }

        public override string InfoNo
        {
            get { return string.Empty; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        public ObservableCollection<ContacterInfo> ContacterInfos { get; set; }
        public override void Init(object obj, Action<object> action)
        {
            base.Init(obj, action);
            // Any other argument returns early with no new contact created, so CanSave stays
            // false.
            _supplierInfo = obj as SupplierInfo;
            if(_supplierInfo == null)
            {
                return;
            }

            _supplierInfo = _supplierService.GetMirror(_supplierInfo, true);

            DisplayName = "添加联系人";
            _currentInfo = ContacterInfo.New();
            ContacterInfos = new ObservableCollection<ContacterInfo> { _currentInfo };
            this.NotifyOfPropertyChange(() => ContacterInfos);
            // Only name changes re-raise CanSave, because no other property affects it.
            _currentInfo.SubscribeNotify((_, e) =>
            {
                switch (e.PropertyName)
                {
                    case "ContacterName":
                        this.NotifyOfPropertyChange(() => CanSave);
                        break;
                }
            });
        }

        public override void Save()
        {
            // A null or empty email is left untouched.
            if (!string.IsNullOrEmpty(_currentInfo.Email))
            {
                _currentInfo.Email = _currentInfo.Email.Trim();
            }

            _supplierInfo.ContacterInfos.Add(_currentInfo);

            // The contact was already added above, so this branch runs only when no contact, the
            // new one included, is main; the assignment below then always yields true.
            if (!_supplierInfo.ContacterInfos.Any(x => x.IsMain))
            {
                _currentInfo.IsMain = !_supplierInfo.ContacterInfos.Any(x => x.IsMain);
                // The entry is matched by SupplierNo, so that list shows the new main contact's
                // name and mobile.
                var supplierInfoList = ListDataFactory.GetInstance().OtherModelLoadSupplierInfos();
                var curSupplier = supplierInfoList.FirstOrDefault(x => x.SupplierNo == _supplierInfo.SupplierNo);
                if (curSupplier != null)
                {
                    curSupplier.ContacterName = _currentInfo.ContacterName;
                    curSupplier.Mobie = _currentInfo.Mobie;
                }
            }
            _supplierService.Save(_supplierInfo);
            base.Save();
            TryClose();
        }

        public void OnKeyDown(KeyEventArgs e)
        {
            // The key is marked handled even when HasError blocks the save, so the Enter press is
            // not passed on.
            if (e.Key == Key.Enter && CanSave)
            {
                if (!HasError)
                {
                    Save();
                }
                e.Handled = true;
            }
        }
    }
}
