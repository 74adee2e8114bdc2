/*
 * A read-only list for picking a delivery address, titled by the localized "PleaseSelectAddress"
 * text. FilterInfos narrows the view to addresses whose ReceiverDetailAdress contains
 * SearchString, applied on Enter or when called with no event, and an empty search shows all;
 * OpenNewChildViewWhenLoad only sets a private flag.
 */
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.View.Interface.Infrastructure;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public class DeliveryAddressSelectionListManagerViewModel :
        ReadOnlyListManagerViewModel<DeliveryAddress>,
        IDeliveryAddressSelectionListManagerViewModel
    {
        private bool _isOpenNewChildView;

        public override string DisplayName
        {
            get
            {
                return ScreenViewModel.GetLanguageValue("PleaseSelectAddress");
            }
            set
            {
                base.DisplayName = value;
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Returns early for any key other than Return, and whenever InfoCollectionView has not
            // been built.
            if (e != null && e.Key != Key.Return || this.InfoCollectionView == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(SearchString))
                InfoCollectionViewFilter(null);
            else
            {
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, DeliveryAddress>(info => info.ReceiverDetailAdress.CompareContains(SearchString)));
            }

            base.FilterInfos(e);
        }

        public void OpenNewChildViewWhenLoad()
        {
            _isOpenNewChildView = true;
        }
    }
}
