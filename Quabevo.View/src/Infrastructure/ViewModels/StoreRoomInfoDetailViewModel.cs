/*
 * Edits a single storeroom record in the config detail flow. Init prepares the base view model and
 * the authority choices, SetCurrentInfo either starts a blank record or fetches one by id, and
 * Save sends the record to the service as new or edited before closing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Authority;

using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.View.Infrastructure.ViewModels
{
    /// <summary>
    /// 仓库信息明细ViewModel
    /// </summary>
    public class StoreRoomInfoDetailViewModel : ConfigDetailViewModel<StoreRoomInfo>, IStoreRoomInfoDetailViewModel
    {
        public override string ModuleName
        {
            get { return GetLanguageValue("VipStoreRoomDetail"); }
        }
        public IDictionary<string, string> AuthoritySettingList { get; set; }

        public override void Init(object obj, Action<object> actionWhenTryClose)
        {
            base.Init(obj, actionWhenTryClose);
            // Keys are the string codes "0" to "2" mapped to display labels; the list is rebuilt
            // on each Init and the change is notified for binding.
            this.AuthoritySettingList = new Dictionary<string, string>();
            this.AuthoritySettingList["0"] = "全开放";
            this.AuthoritySettingList["1"] = "部分开放";
            this.AuthoritySettingList["2"] = "不开放";
            NotifyOfPropertyChange(() => AuthoritySettingList);
        }

        protected override void SetCurrentInfo(Boolean isNew, long id)
        {
            // A new record is created locally, while an existing one is loaded by a request, so
            // CurrentInfo is replaced only when the response arrives.
            if (isNew)
                CurrentInfo = new StoreRoomInfo();
            else
                this.QuabevoRequest(() => QuabevoStoreRoomInfoRequestInfo.GetDetail(id),
                x => CurrentInfo = x.SaftyGetProperty<StoreRoomInfo,QuabevoStoreRoomInfoDetailResponse>(ar => ar.Info));
        }

        public void SetName(string name)
        {
            // Writes straight to CurrentInfo, so it depends on SetCurrentInfo having already set
            // it.
            CurrentInfo.StoreRoomName = name;
        }

        protected override void OnBeforeValidate()
        {
        }

        public override void Save()
        {
            this.QuabevoRequest(() =>
            {
                if (DetailViewModelMode == DetailViewModelMode.New)
                {
                    return QuabevoStoreRoomInfoRequestInfo.SaveNew(CurrentInfo);
                }
                else if (DetailViewModelMode == DetailViewModelMode.Modify)
                {
                    return QuabevoStoreRoomInfoRequestInfo.SaveEdit(CurrentInfo);
                }
                // For any mode other than New or Modify, null is returned instead of a service
                // call.
                return null;
            },
                (result) =>
                {
                    // _savedSuccess is set before TryClose; in New mode the server's result is
                    // converted to long and stored as the record's Id.
                    _savedSuccess = true;
                    if (DetailViewModelMode == DetailViewModelMode.New)
                        CurrentInfo.Id = result.SaftyGetProperty<long, QuabevoDataResultResponse>(ar => ar.Result.SafelyConvertTo<long>());
                    TryClose();
                }, ScreenViewModelExtension.RequestErrorType.Default);
        }
    }
}
