/*
 * Declares no members, so receiver bill data access is exactly what BillRepository provides,
 * offered through IReceiverBillRepository.
 */
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.ReceiverInfo.Repositories;
using NHibernate;
using NHibernate.Criterion;

namespace Quabevo.Module.ReceiverInfo.Repositories
{
    public class ReceiverBillRepository : BillRepository, IReceiverBillRepository
    {
    }
}
