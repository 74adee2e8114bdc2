/*
 * Lists contacts read-only so the user can pick one, and filters them by contact name when a
 * search is run.
 */
using System.ComponentModel;
using Quabevo.View.Interface;
using Quabevo.Data.Entity;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Container;
using Quabevo.View.Interface.Supplier;
using Caliburn.Micro;
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Module.Bill.Base.Authority;

namespace Quabevo.View.Supplier.ViewModels
{
    class ContacterSelectionListManagerViewModel : ReadOnlyListManagerViewModel<ContacterInfo>, IContacterSelectionListManagerViewModel
    {
        #region 标题

        public override string DisplayName
        {
            get
            {
                return ScreenViewModel.GetLanguageValue("PleaseSelectContacter");
            }
            set
            {
                base.DisplayName = value;
            }
        }
        #endregion

        #region 搜索

        /// <summary>
        /// Only the Enter key runs a search, while a null argument from code always runs one;
        /// nothing happens before the collection view exists.
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            if ((e != null && e.Key != Key.Enter) || InfoCollectionView == null)
            {
                return;
            }

            // An empty or null search string removes the filter, so every contact shows again.
            if (string.IsNullOrEmpty(SearchString))
            {
                InfoCollectionViewFilter(null);
            }
            else
            {
                // The predicate reads SearchString when the view evaluates it, so a row is kept
                // when its ContacterName contains the text according to CompareContains.
                InfoCollectionViewFilter(
                  (object p) =>
                  {
                      return p.SaftyGetProperty<bool, ContacterInfo>(
                            info => ((info.ContacterName).CompareContains(SearchString)));
                  });
            }
            // The base class gets the same event after the filter has been replaced.
            base.FilterInfos(e);
        }
        #endregion
    }
}
