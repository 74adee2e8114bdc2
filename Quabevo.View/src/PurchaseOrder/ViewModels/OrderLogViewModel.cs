/*
 * Shows the order log entries passed in through Init under a localized screen title.
 */
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.View.Interface.PurchaseOrderBill;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    public class OrderLogViewModel : ScreenViewModel, IOrderLogViewModel
    {
        #region Overrides of Screen

        /// <summary>
        /// Returns the fancy name for the screen.
        /// </summary>
        public override string DisplayName
        {
            // The title always comes from the language resource; a value given to the setter goes
            // to the base but is not what this getter returns.
            get { return GetLanguageValue("OrderLog"); }
            set { base.DisplayName = value; }
        }

        #endregion


        public IList<OrderLogInfo> Infos { get; set; }
        public void Init(IList<OrderLogInfo> infos)
        {
            Infos = infos;
            NotifyOfPropertyChange(()=>Infos);
        }
    }
}
