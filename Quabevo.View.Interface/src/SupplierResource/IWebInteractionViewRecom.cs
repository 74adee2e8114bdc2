/*
 * List manager contract for a view exposing WPF WebBrowser controls, a refresh call and a boolean
 * IsRecom flag.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using System.Windows.Controls;

namespace Quabevo.View.Interface.SupplierResource
{
    public interface IWebInteractionViewRecom : IListManagerViewModel
    {
        WebBrowser IEWebBrowser { set; get; }

        void RefreshWebBrowser();

        void TransferHotSupplier();

        WebBrowser webBrowser { get; set; }
        bool IsRecom { get; set; }
    }
}
