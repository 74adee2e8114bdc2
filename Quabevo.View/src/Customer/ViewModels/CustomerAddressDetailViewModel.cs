/*
 * Edits a customer's delivery address in a detail dialog. Initialization loads the province list
 * for the picker, and a province change fetches that province's cities and preselects the first
 * one. Save in New mode sends CustomerNo as it stands, along with the province code, city code and
 * address text. On success it replaces CurrentInfo with the address returned by the server and
 * closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.SystemAdminParam;

using Quabevo.Module.Bill.Base.Authority;
using Quabevo.View.Interface.Customer;
using Quabevo.View.Customer.Views;
using Quabevo.View.Infrastructure.ViewModels;
using System.Windows.Controls;
using System.Windows;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Shell.Interface.ViewModels;
namespace Quabevo.View.Customer.ViewModels
{
    public class CustomerAddressDetailViewModel : ConfigDetailViewModel<DeliveryAddress>, ICustomerAddressDetailViewModel
    {
        #region override

        public override string ModuleName
        {
            get { return ""; }
        }

        public override string DisplayName
        {
            get
            {
                return GetLanguageValue("CreateCustomerDeliveryAddress");
            }
        }
        public string CustomerNo { get; set; }

        public IList<SysAdminParameter> ProvinceList { get; set; }//省份

        #endregion 

        #region core


        protected override void OnInitialize()
        {
            base.OnInitialize();

            var response = QuabevoSysAdminParamRequestInfo.GetProvinceList();
            ProvinceList = response.Infos;
            // ProvinceList is a plain auto-property, so the change is raised here by hand for the
            // bound province picker.
            this.NotifyOfPropertyChange(() => ProvinceList);
        }

        protected override void SetCurrentInfo(bool isNew, long id)
        {
            if (isNew)
            {
                // New mode starts from an empty DeliveryAddress that the view then fills in.
                CurrentInfo = new DeliveryAddress();
            }
            else
            {
                this.QuabevoRequest(() =>
                {
                    return QuabevoAddressRequestInfo.GetDetail(id);
                }, x =>
                {
                });
            }

        }

        public override void Save()
        {
            this.QuabevoRequest(() =>
            {
                if (DetailViewModelMode == DetailViewModelMode.New)
                {
                    // Only New mode builds a save request here, and it sends three address fields
                    // plus the customer number rather than the whole entity.
                    return QuabevoCustomerRequestInfo.SaveNewAddress(CustomerNo, CurrentInfo.ReceiverProvinceCode, CurrentInfo.ReceiverCityCode, CurrentInfo.ReceiverAddress);
                }
                else
                {
                    return null;
                }
            }, x =>
            {
                _savedSuccess = true;
                //请求成功

                if (DetailViewModelMode == DetailViewModelMode.New)
                {
                    // The edited object is swapped for the copy read from the response's Info
                    // before TryClose, so CurrentInfo already holds the saved address when the
                    // dialog closes.
                    CurrentInfo = x.SaftyGetProperty<DeliveryAddress, QuabevoAddressDetailResponse>(ar => ar.Info);
                }
                TryClose();
            }, ScreenViewModelExtension.RequestErrorType.Notification);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Works on the address passed in, not on CurrentInfo. When a non-empty list comes back,
        /// the first city's ParameterKey becomes the code and its ParameterValue the text, so the
        /// city no longer belongs to the old province. With a null or empty list, the previous city
        /// code and text stay. Any exception is caught and dropped, which keeps whatever was set
        /// before the throw.
        /// </summary>
        public void ProvinceSelectedChanged(DeliveryAddress address)
        {
            try
            {
                var response = QuabevoSysAdminParamRequestInfo.GetCityList(address.ReceiverProvinceCode);
                address.CityList = response.Infos;
                if (address.CityList != null && address.CityList.Any())
                {
                    var city = address.CityList.First();
                    address.ReceiverCityCode = city.ParameterKey;
                    address.ReceiverCityText = city.ParameterValue;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }

}
