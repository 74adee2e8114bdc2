/*
 * View model for the invoice container that makes its own assembly visible to Caliburn.Micro and
 * hands out the invoice list manager from the class factory.
 */
using System;
using System.Reflection;
using Quabevo.Core.Container;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.Invoice;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Invoice.ViewModels
{
    /// <summary>
    /// 发票管理
    /// </summary>
    internal class ContainerInvoiceManagerViewModel : BussContainerManagerViewModel, IContainerInvoiceManagerViewModel
    {
        public ContainerInvoiceManagerViewModel()
        {
            var asm = Assembly.GetExecutingAssembly();
            // The Contains check keeps repeated constructions from adding the same assembly to
            // AssemblySource more than once.
            if (!AssemblySource.Instance.Contains(asm))
            {
                AssemblySource.Instance.Add(asm);
            }
        }

        public override Core.ViewModelComponent.Interfaces.IListManagerViewModel ListManagerViewModel
        {
            get { return ClassFactory.GetInstance<IInvoiceListManagerViewModel>(); }
        }
    }
}
