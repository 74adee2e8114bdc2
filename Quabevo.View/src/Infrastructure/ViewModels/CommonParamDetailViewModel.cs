/*
 * Drives the dialog that creates or edits a single CommonParam record. The list screen calls
 * LoadNew, LoadNew<T> or LoadModify, and each one passes the close callback to Init, sets the mode
 * and title, and fills CurrentInfo either directly or from a server response. Save then either
 * writes the record through the local parameter service or sends a new or edit request to the
 * server. On success it sets _savedSuccess and closes. Two flags mark an existing record with the
 * same name or order number, and they are cleared when the user edits the matching field.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Infrastructure;
using Caliburn.Micro;

namespace Quabevo.View.Infrastructure.ViewModels
{
    internal class CommonParamDetailViewModel : DetailViewModel<CommonParam>, ICommonParamDetailViewModel
    {
        public CommonParamDetailViewModel()
        {
            ErrorControlList = new List<DependencyObject>();
        }

        #region Fields

        private bool _isSameOrderNo = false;

        private bool _isSameParamName = false;

        #endregion

        #region Properties

        /// <summary>
        /// 是否已经存在相同名称的记录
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

        /// <summary>
        /// 是否已经存在相同序号的记录
        /// </summary>
        public bool IsSameOrderNo
        {
            get { return _isSameOrderNo; }
            set
            {
                _isSameOrderNo = value;
                NotifyOfPropertyChange(() => IsSameOrderNo);
            }
        }

        /// <summary>
        /// CurrentInfo重写属性值。
        /// </summary>
        public override CommonParam CurrentInfo
        {
            get { return base.CurrentInfo; }
            set
            {
                base.CurrentInfo = value;
                // Each record assigned here gets a change handler: editing ParamName clears
                // IsSameParamName and editing OrderNo clears IsSameOrderNo. A duplicate warning
                // for an old value therefore goes away as soon as that field changes. This view
                // model is passed as the last argument of the subscription.
                value.SubscribeNotify((_, e) =>
                {
                    switch (e.PropertyName)
                    {
                        case "ParamName":
                            IsSameParamName = false;
                            break;
                        case "OrderNo":
                            IsSameOrderNo = false;
                            break;
                    }
                }, this);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// 新建时，调用的方法
        /// </summary>
        /// <param name="actionWhenTryClose">关闭后要调用的委托</param>
        public void LoadNew(Action<object> actionWhenTryClose)
        {
            // Init gets no existing record because this is a create; the close callback is what
            // the list screen later uses to reload.
            Init(null, actionWhenTryClose);

            DetailViewModelMode = DetailViewModelMode.New;
            DisplayName = GetLanguageValue("Create");
            // CurrentInfo is assigned only when the WillNew response arrives, so the new record
            // starts with the order number the server proposes; before that this method assigns no
            // record.
            this.QuabevoRequest(QuabevoUnitRequestInfo.WillNew, x =>
            {
                x.SaftyInvoke<QuabevoUnitWillNewResponse>(quabevoResponse =>
                {
                    // default(CommonParamType) is the enum member whose underlying value is 0.
                    CurrentInfo = CommonParam.New(default(CommonParamType));
                    CurrentInfo.OrderNo = quabevoResponse.OrderNo;
                });
            });
        }

        /// <summary>
        /// 新建某一类参数（T）时，调用的方法
        /// </summary>
        /// <param name="actionWhenTryClose">关闭后要调用的委托</param>
        public void LoadNew<T>(Action<object> actionWhenTryClose) where T : CommonParam
        {
            Init(null, actionWhenTryClose);

            DetailViewModelMode = DetailViewModelMode.New;
            DisplayName = GetLanguageValue("Create");
            // Only units live on the server; the other kinds (delivery modes, departments, invoice
            // types, payment terms...) are kept in the local parameter table.
            if (typeof(T) != typeof(UnitParam))
            {
                // For a non-unit T the record is built locally with no server call, and its
                // ParamTypeEnum is derived from T's class name by CommonParamService.ToParamType.
                // No order number is set here, so Save fills it with NullOrderNo if the user
                // leaves it empty.
                CurrentInfo = Activator.CreateInstance<T>();
                CurrentInfo.ParamTypeEnum = CommonParamService.ToParamType(typeof(T).Name);
                return;
            }
            // Only UnitParam reaches this request, and it takes its order number from the server
            // in the same way as LoadNew.
            this.QuabevoRequest(QuabevoUnitRequestInfo.WillNew, x =>
            {
                x.SaftyInvoke<QuabevoUnitWillNewResponse>(quabevoResponse =>
                {
                    CurrentInfo = Activator.CreateInstance<T>();
                    CurrentInfo.OrderNo = quabevoResponse.OrderNo;
                });
            });
        }

        /// <summary>
        /// 修改时，调用的方法
        /// </summary>
        /// <param name="info">要修改的CommonParam</param>
        /// <param name="actionWhenTryClose">关闭后要调用的委托</param>
        public void LoadModify(CommonParam info, Action<object> actionWhenTryClose)
        {
            // Unlike the LoadNew methods, Init runs last here, after CurrentInfo already holds the
            // copy it is given.
            DetailViewModelMode = DetailViewModelMode.Modify;
            DisplayName = GetLanguageValue("Modify");

            // The screen edits a copy, so cancelling leaves the list's instance unchanged; Init
            // gets the copy, which it keeps as the record being modified.
            CurrentInfo = CommonParam.Copy(info);

            Init(CurrentInfo, actionWhenTryClose);
        }

        /// <summary>
        /// 当选择保存按钮时被触发。
        /// </summary>
        public override void Save()
        {
            // Saving stops while the form reports errors; KeyDown checks the same condition before
            // it calls in.
            if (HasError) return;

            // An empty order number is replaced with the CommonParam.NullOrderNo constant before
            // either save path runs, so neither the local table nor the server receives a null.
            if (!CurrentInfo.OrderNo.HasValue)
            {
                CurrentInfo.OrderNo = CommonParam.NullOrderNo;
            }

            // A unit (the list's records, or a UnitParam) goes to the server; any other kind is
            // saved in the local parameter table.
            if (!(CurrentInfo is UnitParam) && CurrentInfo.GetType() != typeof(CommonParam))
            {
                ClassFactory.GetInstance<ICommonParamService>().Save(CurrentInfo);
                _savedSuccess = true;
                TryClose();
                return;
            }

            // The first lambda picks the request by mode and returns null for any mode other than
            // New or Modify. TryClose runs only in the success callback, so a failed request
            // leaves the dialog open with the user's edits.
            this.QuabevoRequest(() =>
            {
                if (DetailViewModelMode == DetailViewModelMode.New)
                {
                    return QuabevoUnitRequestInfo.SaveNew(CurrentInfo);
                }
                else if (DetailViewModelMode == DetailViewModelMode.Modify)
                {
                    return QuabevoUnitRequestInfo.SaveEdit(CurrentInfo);
                }
                return null;
            }, x =>
            {
                _savedSuccess = true;
                TryClose();
            }, ScreenViewModelExtension.RequestErrorType.Default);
        }

        /// <summary>
        /// 当在该控件上，键盘有任何操作时被触发。
        /// </summary>
        /// <param name="e">表示和KeyPress事件相关的信息。</param>
        public void KeyDown(KeyEventArgs e)
        {
            // Enter saves only when there are no errors. Marking the event handled keeps the key
            // from being processed further by the view.
            if (e.Key == Key.Return && !HasError)
            {
                Save();
                e.Handled = true;
            }
        }

        #endregion
    }
}
