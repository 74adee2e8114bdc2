/*
 * Edits a single delivery address, either new or existing, for a configuration detail view. On
 * initialize it loads the province list for the province picker. SetCurrentInfo creates an empty
 * address or fetches an existing one by id. Save sends the address with the call that matches
 * DetailViewModelMode, records the returned id for new entries, and closes the view. A province
 * change reloads that address's city list and defaults the city to the first entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.View.Interface.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Shell.Interface.ViewModels;
using Caliburn.Micro;
using Quabevo.Data.Entity.SystemAdminParam;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.View.Infrastructure.ViewModels
{
	public class DeliveryAddressDetailViewModel : ConfigDetailViewModel<DeliveryAddress>, IDeliveryAddressDetailViewModel
	{
		#region 属性

		/// <summary>
		/// 模块名字
		/// </summary>
		public override string ModuleName { get { return GetLanguageValue("Address"); } }

		/// <summary>
		/// 省列表
		/// </summary>
		public IList<SysAdminParameter> ProvinceList { get; set; }

	    
		#endregion

		#region 方法

		protected override void OnInitialize()
		{
			base.OnInitialize();

			// The province list is fetched directly in this method, not through QuabevoRequest,
			// and its Infos are exposed as ProvinceList.
			var addressProvinceResult = QuabevoSysAdminParamRequestInfo.GetProvinceList();
			ProvinceList = addressProvinceResult.Infos;
			NotifyOfPropertyChange(() => ProvinceList);
		}

		//设置当前信息对象
		protected override void SetCurrentInfo(bool isNew, Int64 id)
		{
			//新建对象
			if (isNew)
			{
				CurrentInfo = new DeliveryAddress();
			}
			//编辑对象
			else
			{
				// For an existing address, CurrentInfo is set in the request callback from the
				// response's Info.
				this.QuabevoRequest(
					() => QuabevoAddressRequestInfo.GetDetail(id),
					x => CurrentInfo = x.SaftyGetProperty<DeliveryAddress,QuabevoAddressDetailResponse>(ar => ar.Info));
			}
		}


	    public override void Save()
	    {
			this.QuabevoRequest(
				() =>
					{
						// Only the New and Modify modes send a save. For any other mode, the
						// request delegate returns null.
						if (DetailViewModelMode == DetailViewModelMode.New) { return QuabevoAddressRequestInfo.SaveNew(CurrentInfo); }
						if (DetailViewModelMode == DetailViewModelMode.Modify) { return QuabevoAddressRequestInfo.SaveEdit(CurrentInfo); }
						return null;
					},
				x =>
					{
						//保存成功
						_savedSuccess = true;

						// Only a new address takes its id from the response, by converting the
						// result value to Int64. Edited addresses keep the id they already have.
						if (DetailViewModelMode == DetailViewModelMode.New)
						{
							//获得新建对象时创建的id
							CurrentInfo.Id = x.SaftyGetProperty<Int64, QuabevoDataResultResponse>(ar => ar.Result.SafelyConvertTo<Int64>());
						}

						TryClose();
					},
				ScreenViewModelExtension.RequestErrorType.Default);
	    }

	    public void ProvinceSelectedChanged(DeliveryAddress address)
        {
            try
            {
                // Loads the cities for the chosen province code and stores them on the address
                // itself, so each address carries its own city list.
                var cityListResult = QuabevoSysAdminParamRequestInfo.GetCityList(address.ReceiverProvinceCode);
        		address.CityList = cityListResult.Infos;

                // When the list has entries, the first city's key and display text become the
                // address's city. An empty or null list leaves the previous city values unchanged.
                if (address.CityList != null && address.CityList.Any()) {
                    var firstCity = address.CityList.First();
                    address.ReceiverCityCode = firstCity.ParameterKey;
                    address.ReceiverCityText = firstCity.ParameterValue;
                }
            }
            catch (Exception)
            {
            }
        }

        public void CitySelectedChanged()
        {
        	
        }

		#endregion
	}
}
