/*
 * Edits one custom-property definition and refuses to save it when another record of the same
 * custom-property type already uses its property name. Init<T> records the concrete type, builds
 * the duplicate-name check as a closure over the current info, and subscribes to its property
 * changes. Save runs that check first and only calls the base save and closes the view when no
 * duplicate was found, so Init<T> must have run before Save. IsSameParamName and ErrorMessage
 * expose the last check's outcome and a message chosen by the info's concrete subtype.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Infrastructure.CustomProperty;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Core.WPF.Common.Extensions;
using NHibernate.Criterion;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.NH;
using Quabevo.Core.NH.UnitOfWork.Repositories;
using System.Windows.Controls;

namespace Quabevo.Module.Infrastructure.ViewModels
{
    internal partial class CustomPropDetailViewModel : DetailViewModel<CustomPropInfo>, ICustomPropDetailViewModel
    {
        #region 变量

        /// <summary>
        /// Result of the most recent duplicate-name check; it keeps its previous value when a check
        /// runs with no current info.
        /// </summary>
        private bool _isSameParamName;
        /// <summary>
        /// Built by Init&lt;T&gt;; until then it is null and Save would throw a
        /// NullReferenceException on Invoke.
        /// </summary>
        private Func<bool> _validateSameParamNameFunc;
        /// <summary>
        /// Concrete custom-property type queried by the duplicate check, so each subtype is only
        /// compared with records of its own kind.
        /// </summary>
        private Type _type;

        #endregion

        #region

        /// <summary>
        /// 是否可以保存
        /// </summary>
        public override bool CanSave
        {
            get
            {
                // Computed from the current info rather than from the base value: saving needs a
                // current info with a non-empty PropName, whatever the setter was given.
                return _currentInfo != null && _currentInfo.PropName.IsNotNullOrEmpty();
            }
            set
            {
                base.CanSave = value;
            }
        }

        public bool IsSameParamName
        {
            get
            {
                return _isSameParamName;
            }
            
        }

        public string ErrorMessage
        {
            get
            {
                // The message names the owning area by concrete subtype (product, order bill,
                // supplier); any other subtype or a null info gives an empty string.
                if (CurrentInfo != null)
                {
                    if (CurrentInfo is ProdCustomPropInfo)
                        return "物品信息已有该字段，请核对后再提交！";
                    if (CurrentInfo is OrderBillCustomPropInfo)
                        return "订购单信息已有该字段，请核对后再提交！";
                    if (CurrentInfo is SupplierCustomPropInfo)
                        return "供应商信息已有该字段，请核对后再提交！";
                }

                return string.Empty;
            }
        }

        #endregion

        public CustomPropDetailViewModel(ICustomPropRepository repository)
        {
            _repository = repository;
            ErrorControlList = new List<DependencyObject>();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        private void Init<T>() where T : CustomPropInfo
        {
            _type = typeof(T);

            // Queries records of _type whose PropName equals the current one, excluding the
            // record's own Id, so re-saving an unchanged existing record does not count as a
            // duplicate; for example, with another record already named "Color", saving a new
            // "Color" makes the count 1 and the flag true.
            _validateSameParamNameFunc = () =>
                                        {
                                            if (_currentInfo != null)
                                            {
                                                var ret = _repository.Query(_type)
                                                                 .Add(Restrictions.Eq("PropName",
                                                                                      _currentInfo.PropName))
                                                                 .Add(
                                                                     Restrictions.Not(Restrictions.Eq("Id",
                                                                                                      _currentInfo.Id)));
                                                _isSameParamName = ret.List().Count > 0;
                                            }
                                            return IsSameParamName;
                                        };

            // The handler is bound with the same T, so property-change handling works on the same
            // concrete type the check queries.
            _currentInfo.SubscribeNotify(new PropertyChangedEventHandler(OnCurrentInfoPropertyChanged<T>));
        }

        public override void Save()
        {
            // The check is re-run on every save so a name changed since the last check is
            // validated against the current database state.
            _validateSameParamNameFunc.Invoke();

            // A duplicate leaves the view open and unsaved; the caller can read IsSameParamName
            // and ErrorMessage to report it.
            if (_isSameParamName) return;

            base.Save();
            TryClose();
        }
    }
}
