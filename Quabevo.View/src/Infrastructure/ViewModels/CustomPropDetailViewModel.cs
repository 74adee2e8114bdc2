/*
 * Edits the name of one custom property in a detail dialog. `LoadModify` fetches the record by id
 * through a request, then sets the current info and a create or modify title. `Save` sends the id
 * and name back and closes the dialog once the request completes. `ErrorMessage` picks a localized
 * duplicate-name message by the record's module type, and `KeyDown` maps Enter to validate and
 * save, and Escape to cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Infrastructure;
using Quabevo.Data.Entity.QuabevoRequestInfo;

namespace Quabevo.View.Infrastructure.ViewModels
{
    internal class CustomPropDetailViewModel :
        DetailViewModel<CustomPropInfo>,
        ICustomPropDetailViewModel
    {
        public CustomPropDetailViewModel()
        {
            // The error-control list is created up front so that validation code in the base class
            // has a list to work with.
            ErrorControlList = new List<DependencyObject>();
        }
        #region fields, properties, statics, actions, events.

        /// <summary>
        /// 获取或者设置属性名与其它的名字是否一样。
        /// </summary>
        public bool IsSameParamName
        {
            get { return _isSameParamName; }
            set
            {
                _isSameParamName = value;
                NotifyOfPropertyChange(() => IsSameParamName);
            }
        }
        private bool _isSameParamName;

        /// <summary>
        /// 获取绑定的多国语言错误信息。
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                // The message depends on `CurrentInfo`, so it is empty until a record is loaded.
                if (CurrentInfo == null)
                    return string.Empty;

                switch (CurrentInfo.ModuleType)
                {
                    // `All` has no module-specific message. Any enum value not listed here throws.
                    case CustomPropType.All:
                        {
                            return string.Empty;
                        }
                    case CustomPropType.ProdCustomPropInfo:
                        {
                            return GetLanguageValue("SameInProdMsg");
                        }
                    case CustomPropType.SupplierCustomPropInfo:
                        {
                            return GetLanguageValue("SameInSupplierMsg");
                        }
                    case CustomPropType.CustomerCustomPropInfo:
                        {
                            return GetLanguageValue("SameInCustomerMsg");
                        }
                    case CustomPropType.OrderBillCustomPropInfo:
                        {
                            return GetLanguageValue("SameInPurchaseOrderMsg");
                        }
                    case CustomPropType.SaleCustomPropInfo:
                        {
                            return GetLanguageValue("SameInSaleOrderMsg");
                        }
                    case CustomPropType.EnterWareCustomPropInfo:
                        {
                            return GetLanguageValue("SameInEnterMsg");
                        }
                    case CustomPropType.OutWareCustomPropInfo:
                        {
                            return GetLanguageValue("SameInOutMsg");
                        }
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            }
        }
        private Type _type;

        #endregion

        #region ICustomPropDetailViewModel members.

        /// <summary>
        /// 加载修改。
        /// </summary>
        /// <param name="info">需要修改的信息。</param>
        /// <param name="action">仅当DetailViewModel对象被使用TwoWayBind时，在Close时被执行的操作。</param>
        public void LoadModify(CustomPropInfo info, Action<object> action)
        {
            // Stored before the request, so the close action is in place whether or not the detail
            // response arrives.
            ActionWhenTryClose = action;
            this.QuabevoRequest(() => {

                return QuabevoCustomerPropRequestInfo.GetDetail(info.Id);

            },x =>
                x.SaftyInvoke<QuabevoCustomPropDetailResponse>(quabevoResponse =>
                {
                    CurrentInfo = quabevoResponse.Info;

                    // An empty or missing property name means the record is new, so the "create"
                    // title is shown; otherwise the "modify" title.
                    DisplayName = CurrentInfo == null ||
                                  string.IsNullOrEmpty(CurrentInfo.PropName) ?
                        GetLanguageValue("CreateCustomFieldTitle")
                        : GetLanguageValue("ModifyCustomFieldTitle");

                    // `ErrorMessage` is computed from `CurrentInfo.ModuleType`, so the view must
                    // re-read it after `CurrentInfo` changes.
                    NotifyOfPropertyChange(() => ErrorMessage);

                })
                );

        }

        /// <summary>
        /// 重写保存的实现。
        /// </summary>
        public override void Save()
        {
            // Validation errors block the request entirely.
            if (HasError)
                return;

            this.QuabevoRequest(() =>
            {
                return QuabevoCustomerPropRequestInfo.SaveEdit(CurrentInfo.Id, CurrentInfo.PropName);
            }, x =>
            {
                // The base save, the success flag and the close all run only in the request's
                // completion handler, after the server call.
                base.Save();

                _savedSuccess = true;
                TryClose();
            }
            , ScreenViewModelExtension.RequestErrorType.Default
            );
        }

        /// <summary>
        /// 键盘按下事件。
        /// </summary>
        /// <param name="e">事件参数。</param>
        public void KeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter runs the focus-loss step before validation, then saves only if validation
                // passes. The key is marked handled only after a save is started, so a failed
                // validation leaves the event unhandled.
                SimulateLostFocus();
                if (!IsValidatePassed(e))
                    return;

                Save();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Escape always cancels through the base implementation and marks the key handled.
                base.Cancel();
                e.Handled = true;
            }

        }
        #endregion

    }
}
