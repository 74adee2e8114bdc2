/*
 * List manager contract for a view hosting WPF WebBrowser controls, with refresh, an inquiry
 * count, a back-module name and a loaded callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.SupplierResource
{
    public interface IWebInteractionView : IListManagerViewModel
    {
        WebBrowser IEWebBrowser { set; get; }

        void RefreshWebBrowser();

        void TransferHotSupplier();
        WebBrowser webBrowser { get; set; }
        void InitMessagesCount();
        int InquiryCount { set; get; }
        void SetLoadedAction(Action action);

        string BackModuleName { set; get; }
        /// <summary>
        /// The event args default to null, so the method can be called without a routed event.
        /// </summary>
        void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null);
    }
}
