/*
 * Declares the payment record repository, which takes all of its data access from the shared bill
 * repository base class.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Helpers;

using Quabevo.Module.Bill.Base;

using Quabevo.Module.Interface.Paymentrecord.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;


namespace Quabevo.Module.Paymentrecord.Repositories
{
    public class PaymentrecordRepository : BillRepository, IPaymentrecordRepository
    {
    }
}
