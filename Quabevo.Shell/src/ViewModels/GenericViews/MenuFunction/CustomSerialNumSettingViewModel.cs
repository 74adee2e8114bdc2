/*
 * Edits the custom serial-number settings. On initialize it requests the full list, binds the
 * entries for the order, sale, enter-warehouse and out-warehouse modules to their own properties,
 * and registers each entry for change monitoring. Saving sends the whole AllSettings list back. On
 * success it closes the dialog and shows a modified-successfully message in the shell's popup
 * panel.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Shell.ViewModels.GenericViews.MenuFunction
{
    internal class CustomSerialNumSettingViewModel : DetailViewModelBase, ICustomSerialNumSettingViewModel
    {
        /// <summary>
        /// Holds the full list from the server. This list, not the four module properties, is what
        /// OnSave sends.
        /// </summary>
        private List<CustomSerialNumSetting> _allSettings;

        #region Property
        public List<CustomSerialNumSetting> AllSettings
        {
            get { return _allSettings; }
            set
            {
                _allSettings = value;
                NotifyOfPropertyChange(() => AllSettings);
            }
        }

        /// <summary>
        /// A static pass-through that exposes CustomSerialNumSetting.MidfixEnChsMap for binding.
        /// </summary>
        public static List<System.Tuple<string, string, bool>> MidfixEnChsMap
        {
            get { return CustomSerialNumSetting.MidfixEnChsMap; }
        }

        private CustomSerialNumSetting _order;
        private CustomSerialNumSetting _sale;
        private CustomSerialNumSetting _enterWare;
        private CustomSerialNumSetting _outWare;

        public CustomSerialNumSetting Order
        {
            get { return _order; }
            set
            {
                this._order = value;
                this.NotifyOfPropertyChange(() => Order);
            }
        }

        public CustomSerialNumSetting Sale
        {
            get { return _sale; }
            set
            {
                this._sale = value;
                this.NotifyOfPropertyChange(() => Sale);
            }
        }

        public CustomSerialNumSetting EnterWare
        {
            get { return _enterWare; }
            set
            {
                this._enterWare = value;
                this.NotifyOfPropertyChange(() => EnterWare);
            }
        }

        public CustomSerialNumSetting OutWare
        {
            get { return _outWare; }
            set
            {
                this._outWare = value;
                this.NotifyOfPropertyChange(() => OutWare);
            }
        }

        /// <summary>
        /// The title is read from the language resource under the CustomFieldSetting key. The
        /// setter still stores into base, but this getter ignores the stored value.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return LanguageReader.GetValue("CustomFieldSetting");
            }
            set
            {
                base.DisplayName = value;
            }
        }
        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();

            this.QuabevoRequest(QuabevoRequestInfo.QuabevoCustomerSerialNumRequestInfo.GetList, x =>
                x.SaftyInvoke<QuabevoCustomSerialNumSettingResponse>(quabevoResponse =>
                {
                    AllSettings = quabevoResponse.Infos;
                    // If a module has no entry, FirstOrDefault yields null and that property stays
                    // null. If a module has several entries, only the first is bound. A null Infos
                    // list makes these LINQ calls throw ArgumentNullException.
                    Order = AllSettings.FirstOrDefault(r => r.ModuleType == SystemModule.Order);
                    Sale = AllSettings.FirstOrDefault(r => r.ModuleType == SystemModule.Sale);
                    EnterWare = AllSettings.FirstOrDefault(r => r.ModuleType == SystemModule.EnterWarehouse);
                    OutWare = AllSettings.FirstOrDefault(r => r.ModuleType == SystemModule.OutWarehouse);

                    // Monitoring is registered only after all four properties are assigned, once
                    // per loaded entry, including any that are null.
                    this.MonitorHasChanged(Order);
                    this.MonitorHasChanged(Sale);
                    this.MonitorHasChanged(EnterWare);
                    this.MonitorHasChanged(OutWare);
                }));
        }

        protected override void OnSave()
        {
            this.QuabevoRequest(() => QuabevoRequestInfo.QuabevoCustomerSerialNumRequestInfo.SaveEdit(AllSettings), x => { }, ScreenViewModelExtension.RequestErrorType.Default);

            // The success callback closes with a positive result and then passes the message key
            // to the shell, which shows it in its popup panel.
            LoadingHelper.QuabevoRequest(this, () => QuabevoRequestInfo.QuabevoCustomerSerialNumRequestInfo.SaveEdit(AllSettings), x =>
            {
                TryClose(true);

                ViewManager.ShellViewModel.ShowMessageInPopUpPanel("Message_ModifySuccessfully");
            }, ScreenViewModelExtension.RequestErrorType.Default);
        }

        /// <summary>
        /// Raising change for DoUpdateSource makes bindings that depend on it re-evaluate, so
        /// validation can be re-run from the view.
        /// </summary>
        public void CascadeValidate()
        {
            NotifyOfPropertyChange(() => this.DoUpdateSource);
        }
    }
}
