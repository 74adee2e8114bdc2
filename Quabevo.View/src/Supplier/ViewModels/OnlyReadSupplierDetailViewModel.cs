/*
 * Shows one supplier's details without editing, reusing the base supplier detail screen. It adds a
 * single display string for registered capital. The detail section counts as filled when the
 * record has detail data or when any custom property row holds text.
 */
using System.ComponentModel.Composition;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Caliburn.Micro;
using System.Linq;
using System.Windows;


namespace Quabevo.View.Supplier.ViewModels
{
    [Export(typeof(IOnlyReadSupplierDetailViewModel))]
    internal  class OnlyReadSupplierDetailViewModel : ReadSupplierDetailViewModel, IOnlyReadSupplierDetailViewModel
    {
        /// <summary>
        /// The amount, unit text and currency text are joined with no separator, so an amount of
        /// 500 with unit text U and currency text C gives "500UC". A null or empty amount returns
        /// null, so the field stays blank even when unit and currency are set.
        /// </summary>
        public string RegisteredCapital
        {
            get
            {
               if (string.IsNullOrEmpty(CurrentInfo.RegisteredCapital)) { return null; }

                  return CurrentInfo.RegisteredCapital + CurrentInfo.RegisteredCapitalUnitText + CurrentInfo.RegisteredCapitalCurrencyText;
                
            }
        }

        [ImportingConstructor]
        public OnlyReadSupplierDetailViewModel(ISupplierInfoService supplierRepository, ISysAdminParamService SysAdminParamRepository, ICommonParamService _commonParamService)
            : base(supplierRepository, SysAdminParamRepository, _commonParamService)
        {

        }


        /// <summary>
        /// 显示详细信息是否有数据
        /// </summary>
        /// <returns></returns>
        protected override bool IsDetailInfoHasValue()
        {
            // Without detail data the section still counts as filled if any custom property row
            // has text in one of its five values. string.Format turns null values into empty text,
            // so a row whose values are all null or empty doesn't count.
            if (!CurrentInfo.HasDetailInfo)
            {
                //  扩展字段信息
                return SupplierCustomPropInfos.Any(x => string.Format("{0}{1}{2}{3}{4}", x.PropValue1, x.PropValue2, x.PropValue3, x.PropValue4, x.PropValue5) != string.Empty);
            }
            return true;
        }
    }
}
