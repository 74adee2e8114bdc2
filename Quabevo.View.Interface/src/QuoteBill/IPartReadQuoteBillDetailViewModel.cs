/*
 * Quote bill detail marker that inherits IQuoteBillDetailViewModel; declares no members.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.QuoteBill
{
    public interface IPartReadQuoteBillDetailViewModel : IQuoteBillDetailViewModel
    {
    }
}
