/*
 * Base for read-only bill lists. FilterInfos runs on Return or when it is called without a key
 * event, installs a predicate that keeps bills whose BillCustomNo contains SearchString, and then
 * defers to the base filter. BillStatuses and BillStatus are notifying properties for the view to
 * bind.
 */
using System.Collections.Generic;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces; 
using Quabevo.Core.ViewModelComponent.ViewModels;  
using Quabevo.Data.Entity;
using Caliburn.Micro;

namespace Quabevo.Module.Bill.Base
{
    /// <summary>
    /// 单据视图模型列表管理ViewModel
    /// </summary>
    /// <typeparam name="T">单据类型</typeparam> 
    public abstract class BillReadOnlyListManagerViewModel<T> : ReadOnlyListManagerViewModel<T>
        where T : NotifyEntity
    {
        private Dictionary<string, string> _billStatuses;
        public Dictionary<string, string> BillStatuses
        {
            get { return _billStatuses; }
            set
            {
                this._billStatuses = value;
                NotifyOfPropertyChange(() => BillStatuses);
            }
        }

        private string _billStatus;
        public string BillStatus
        {
            get { return _billStatus; }
            set
            {
                this._billStatus = value;
                NotifyOfPropertyChange(() => BillStatus);
            }
        }

        public override void FilterInfos(System.Windows.Input.KeyEventArgs e = null)
        {
            // && binds before ||, so a null event filters whenever the view exists.
            if (e != null && e.Key != System.Windows.Input.Key.Return || this.InfoCollectionView == null) return;
            FilterInfos();
            base.FilterInfos(e);
        }

        protected void FilterInfos()
        {
            this.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, BillInfo>(info => FilterItem(info)));
        }

        protected virtual bool FilterItem(BillInfo info)
        {
            // An empty search keeps every row. Otherwise a bill numbered "SO1203" matches "SO12",
            // and one numbered "PO88" is rejected.
            if (SearchString.IsNullOrEmpty() || info.BillCustomNo.CompareContains(SearchString))
            {
            }
            else
                return false;

            return true;
        }
    }


}
