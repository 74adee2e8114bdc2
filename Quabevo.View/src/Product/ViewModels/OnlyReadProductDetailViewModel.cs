/*
 * Exposes the read-only product detail view model under its own interface and reuses the base read
 * view model unchanged, passing the product, parameter and warehouse bill services straight
 * through.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Data.Service;
using Microsoft.Win32;
using Quabevo.Special.Theme.Views;
using Quabevo.Data.Entity;
using Quabevo.View.Base;
using Quabevo.View.Interface;

namespace Quabevo.View.Product.ViewModels
{
    internal class OnlyReadProductDetailViewModel : ReadProductDetailViewModel, IOnlyReadProductDetailViewModel
    {
        public OnlyReadProductDetailViewModel(IProdInfoService _prodInfoService, ICommonParamService _commonParamService, ICheckWarehouseBillInfoService _checkWarehouseBillInfoService)
            : base(_prodInfoService, _commonParamService, _checkWarehouseBillInfoService)
        {

        }
    }
}
