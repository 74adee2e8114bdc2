/*
 * Lists delivery-address records so a user can pick a receiving unit, showing every address with
 * the most recently updated first. Pressing Enter in the search box (or calling FilterInfos with
 * no key event) filters the list by a substring of the receiver's detailed address, and an empty
 * search removes the filter. OpenNewChildViewWhenLoad only raises a flag that asks for the add-new
 * child view to open once the view has loaded.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using System.Collections.Generic;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using System.ComponentModel;
using Quabevo.Core.ViewModelComponent.Extensions;
using Quabevo.Core.Infrastructure.Extensions;
using System.Windows.Input;

namespace Quabevo.Module.Infrastructure.ViewModels
{
    /// <summary>
    /// 地址档案列表信息查询视图模型(询价单、采购需求单、销售单、采购订购单选择收货单位)
    /// </summary>
    public class DeliveryAddressSelectionListManagerViewModel : ListManagerViewModel<DeliveryAddress>, IDeliveryAddressSelectionListManagerViewModel
    {
        /// <summary>
        /// 当视图控件加载完成时，直接打开新增子窗体
        /// </summary>
        private bool _isOpenNewChildView;

        public override string DisplayName
        {
            // The title is fixed; the setter passes values to the base, but this getter never
            // returns them.
            get { return "请选择地址"; }
            set
            {
                base.DisplayName = value;
            }
        }

        /// <summary>
        /// 列表初始化
        /// </summary>
        /// <param name="repository">地址档案仓储</param>
        public DeliveryAddressSelectionListManagerViewModel(IDeliveryAddressRepository repository)
        {
            _repository = repository;
        }


        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Loads all addresses once at initialization, sorted by UpdatedTime descending, so
            // newest edits appear at the top.
            InitInfoCollectionView(() => _repository.Query<DeliveryAddress>().List(), "UpdatedTime", ListSortDirection.Descending);
        }

        /// <summary>
        /// 加载界面时，直接新增
        /// </summary>
        public void OpenNewChildViewWhenLoad()
        {
            _isOpenNewChildView = true;
        }

        /// <summary>
        /// 查询地址档案信息
        /// </summary>
        /// <param name="e"></param>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Key events other than Enter are ignored, as is any call before the collection view
            // exists after OnInitialize.
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null) 
                return;
            
            if (string.IsNullOrEmpty(SearchString))
            {
                // A null filter shows every loaded address again.
                InfoCollectionViewFilter(null);
            }
            else
            {
                // The address field is read through SaftyGetProperty, and CompareContains does the
                // substring match against the search text.
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, DeliveryAddress>((info) => info.ReceiverDetailAdress.CompareContains(SearchString)));
            }

            base.FilterInfos(e);
        }
    }
}
