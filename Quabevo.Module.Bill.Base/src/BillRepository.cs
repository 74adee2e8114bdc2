/*
 * Builds per-day bill sequence numbers, finds bills by bill number, and saves procurement bills
 * while refreshing the bills linked to them. Save drives most of the work. After a flushed save it
 * climbs the saved bill's SuperiorInfo links as far as the chain of known bill types reaches, then
 * calls one Refresh*Cache helper on the highest bill it found. That helper refreshes that bill and
 * the bills below it, using the repository of the saved type. The seven repository fields are
 * shared state that Save resolves lazily; every helper relies on them already being set, so the
 * helpers are only reached from Save after that resolution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.NH;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.BaseBill.Repositories;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Repository;
using Quabevo.Module.Repository.Interface;
using NHibernate;
using NHibernate.Criterion;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Quabevo.Module.Interface.ReturnedInfo.Repositories;
using Quabevo.Module.Interface.ReceiverInfo.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using Quabevo.Module.Interface.InquireBill.Repositories;
using Quabevo.Module.Interface.PurchaseRequisition.Repositories;
namespace Quabevo.Module.Bill.Base
{
    /// <summary>
    /// Extends the module repository with bill-specific numbering and a save that also refreshes
    /// every bill in the saved bill's procurement chain.
    /// </summary>
    public class BillRepository:ModuleRepository,IBillRepository
    {

        #region IBillRepository
        /// <summary>
        /// Warehouse bill repository. It stays null until the first flushed Save resolves it from
        /// the container, and then it is kept for this instance's lifetime, like the other six
        /// fields.
        /// </summary>
        private IWarehouseBillRepository _warehouseBillRepository;

        /// <summary>
        /// Resolved in Save. It is passed as the refreshing repository when a ReturnedBillInfo is
        /// saved.
        /// </summary>
        private IReturnedBillRepository _returnedBillRepository;
        
        /// <summary>
        /// Receiver bill repository. RefreshReceiverCache always reloads receiver bills through it,
        /// and also uses it as the fallback when no repository is passed.
        /// </summary>
        private IReceiverBillRepository _receiveRepository;

        /// <summary>
        /// Purchase order repository. RefreshPurchaseOrderCache reloads through it and uses it as
        /// the fallback, and it refreshes when a purchase order itself is saved.
        /// </summary>
        private IPurchaseOrderBillRepository _purchaseOrderBillRepository;

        /// <summary>
        /// Quote repository. RefreshQuoteCache reloads through it, and it refreshes when a quote
        /// bill is saved.
        /// </summary>
        private IQuoteBillRepository _quoteBillRepository;

        /// <summary>
        /// Inquire repository. RefreshInquireCache reloads through it, and it refreshes when an
        /// inquire bill is saved.
        /// </summary>
        private IInquireBillRepository _inquireBillRepository;

        /// <summary>
        /// Purchase requisition repository. RefreshPurchaseRequisitionCache reloads through it, and
        /// it refreshes when a requisition is saved.
        /// </summary>
        private IPurchaseRequisitionBillRepository _purchaseRequisitionBillRepository;

        /// <summary>
        /// Returns the highest sequence number already used today for bill type T. The caller
        /// presumably adds one to it to number the next bill. A type without a table mapping throws
        /// instead of returning a value.
        /// </summary>
        public override long GetMaxCount<T>()
        {
            // The day key is today's local date as eight digits. It must match the digits stored
            // inside BILLNO for the query to count today's bills.
            var date = DateTime.Now.ToString("yyyyMMdd");
            string tablename = null;
            
            // Exact type comparison, so a subclass of any of these bill types does not match and
            // falls through to the exception.
            if (typeof(T) == typeof(PurchaseRequisitionBillInfo))
            {
                tablename = "BILL_PURCHASE_REQUISITION";
            }
            else if(typeof(T) == typeof(ContractInfo))
            {
                tablename = "BILL_CONTRACT";
            }
            else if(typeof(T) == typeof(InquireBillInfo))
            {
                tablename = "BILL_INQUIRE";
            }
            else if(typeof(T) == typeof(PurchaseOrderBillInfo))
            {
                tablename = "BILL_PURCHASE_ORDER";
            }
            else if(typeof(T) == typeof(ReceiverBillInfo))
            {
                tablename = "BILL_RECEIVER";
            }
            else if(typeof(T) == typeof(ReturnedBillInfo))
            {
                tablename = "BILL_RETURNED";
            }
            else if(typeof(T) == typeof(EnterWarehouseBillInfo))
            {
                tablename = "BILL_ENTERWAREHOUSE";
            }
            else if(typeof(T) == typeof(OutWarehouseBillInfo))
            {
                tablename = "BILL_OUTWAREHOUSE";
            }
            else if (typeof(T) == typeof(PaymentrecordInfo))
            {
                tablename = "BILL_PAYMENTRECORD";
            }
            // Reached for any T not listed above, including bill types that have repositories
            // here, such as QuoteBillInfo.
            if (tablename == null)
            {
                throw new Exception(string.Format(" Can't get MaxCount for {0}",typeof(T).FullName));
            }
            // Reads characters 4–11 of BILLNO as the date and characters 13–16 as an integer
            // sequence; character 12 and the first three characters are ignored. Example: if
            // today's rows carry sequence parts 0001, 0002 and 0007, max gives 7. With no rows for
            // today, ifnull turns the null max into 0.
            var result =this.CreateSQLQuery(string.Format("select ifnull(max(no),0) sequence from (SELECT substr(BILLNO,4,8)  date,cast(substr(BILLNO,13,4) as int) no FROM {0} WHERE substr(BILLNO,4,8)='{1}') a",tablename,date)).UniqueResult<long>();
            return result;
        }

        /// <summary>
        /// Returns the first bill of type T whose BillNo equals no, or null when none matches.
        /// </summary>
        public T GetByNo<T>(string no) where T : BillInfo
        {
            // The whole matching list is materialised before FirstOrDefault, so if duplicates
            // exist, the first one in list order wins.
            return Query<T>(temp => temp.BillNo == no, false).List().FirstOrDefault();
        }

        /// <summary>
        /// Saves a bill. When isNeedFlush is true, it also refreshes the chain of related bills so
        /// cached copies reflect the save. Returns whatever the base save returned.
        /// </summary>
        public override object Save(object billInfo, bool isNeedFlush = true)
        {
            object result = null;
            // A flushed save runs inside a required transaction scope. The lambda captures result
            // so the value set inside the scope is still visible afterwards.
            if (isNeedFlush)
            {
                UnitTransactionScope.BeginRequiredScope(() => result = base.Save(billInfo, true));
            }
            else
            {
                // An unflushed save runs outside any scope started here and skips all refreshing
                // below.
                result = base.Save(billInfo, false);
            }
            // Early exit for unflushed saves. It also means the repository fields stay unresolved
            // until some flushed save happens.
            if (!isNeedFlush) return result;
            // Each repository is fetched from the container only while its field is still null.
            // The helpers below read these fields directly, so all of them must be resolved before
            // any Refresh*Cache call.
            _returnedBillRepository = _returnedBillRepository ?? IocApp.Get<IReturnedBillRepository>();
            _receiveRepository = _receiveRepository ?? IocApp.Get<IReceiverBillRepository>();
            _purchaseOrderBillRepository = _purchaseOrderBillRepository ?? IocApp.Get<IPurchaseOrderBillRepository>();
            _quoteBillRepository = _quoteBillRepository ?? IocApp.Get<IQuoteBillRepository>();
            _inquireBillRepository = _inquireBillRepository ?? IocApp.Get<IInquireBillRepository>();
            _purchaseRequisitionBillRepository = _purchaseRequisitionBillRepository ?? IocApp.Get<IPurchaseRequisitionBillRepository>();
            _warehouseBillRepository = _warehouseBillRepository ??
                                       IocApp.Get<IWarehouseBillRepository>();
            // An entry into the warehouse can hang off a receiver bill or directly off a purchase
            // order. Both cases are followed up to the highest bill reachable.
            if (billInfo is EnterWarehouseBillInfo)
            {
                var edit = billInfo as EnterWarehouseBillInfo;
                var superiorInfo = edit.SuperiorInfo;
                // With no superior bill, only the entry bill itself is refreshed, through the
                // warehouse repository.
                if(superiorInfo == null) _warehouseBillRepository.Refresh(edit);
                else
                {
                    ReceiverBillInfo receiverBillInfo = null;
                    PurchaseOrderBillInfo purchaseOrderBillInfo = null;
                    // When the superior is a receiver bill, climbing continues from the receiver's
                    // own superior. Only a PurchaseOrderBillInfo superior lets it go further.
                    if(superiorInfo is ReceiverBillInfo)
                    {
                        receiverBillInfo = superiorInfo as ReceiverBillInfo;
                        if(receiverBillInfo.SuperiorInfo is PurchaseOrderBillInfo)
                        {
                            purchaseOrderBillInfo = receiverBillInfo.SuperiorInfo as PurchaseOrderBillInfo;
                        }
                    }else if(superiorInfo is PurchaseOrderBillInfo)
                    {
                        purchaseOrderBillInfo = superiorInfo as PurchaseOrderBillInfo;
                    }
                    // Example: the superior is a ReceiverBillInfo with no purchase order above it,
                    // so the receiver is refreshed. A superior of any other type reaches the
                    // helper too, and the helper returns without doing anything, because it checks
                    // for an exact ReceiverBillInfo.
                    if(purchaseOrderBillInfo == null) RefreshReceiverCache(superiorInfo,_warehouseBillRepository);
                    else
                    {
                        // From a purchase order, the chain goes up either through quote, then
                        // inquire, then requisition, or straight to a requisition. The highest
                        // bill found decides which helper runs.
                        var quoteBillInfo = purchaseOrderBillInfo.SuperiorInfo as QuoteBillInfo;
                        if(quoteBillInfo == null)
                        {
                            var purchaseRequisitionBillInfo = purchaseOrderBillInfo.SuperiorInfo as PurchaseRequisitionBillInfo;
                            if(purchaseRequisitionBillInfo == null) RefreshPurchaseOrderCache(purchaseOrderBillInfo,_warehouseBillRepository);
                            else RefreshPurchaseRequisitionCache(purchaseRequisitionBillInfo,_warehouseBillRepository);
                        }
                        else
                        {
                            var inquireBillInfo = quoteBillInfo.SuperiorInfo as InquireBillInfo;
                            if(inquireBillInfo == null) RefreshQuoteCache(quoteBillInfo,_warehouseBillRepository);
                            else
                            {
                                var purchaseRequisitionBillInfo = inquireBillInfo.SuperiorInfo as PurchaseRequisitionBillInfo;
                                if(purchaseRequisitionBillInfo == null) RefreshInquireCache(inquireBillInfo,_warehouseBillRepository);
                                else RefreshPurchaseRequisitionCache(purchaseRequisitionBillInfo,_warehouseBillRepository);
                            }
                        }
                    }
                }
            }
            // This starts a new if chain rather than an else, so an EnterWarehouseBillInfo handled
            // above is still tested against the types below.
            if (billInfo is ReturnedBillInfo)
            {
                var edit = billInfo as ReturnedBillInfo;
                // A returned bill only climbs through a ReceiverBillInfo superior. Any other
                // superior, or none, refreshes just the returned bill itself.
                var receiverBillInfo = edit.SuperiorInfo as ReceiverBillInfo;
                if(receiverBillInfo == null) _returnedBillRepository.Refresh(edit);
                else
                {
                    var purchaseOrderBillInfo = receiverBillInfo.SuperiorInfo as PurchaseOrderBillInfo;
                    if(purchaseOrderBillInfo == null) RefreshReceiverCache(receiverBillInfo,_returnedBillRepository);
                    else
                    {
                        var quoteBillInfo = purchaseOrderBillInfo.SuperiorInfo as QuoteBillInfo;
                        if(quoteBillInfo == null)
                        {
                            var purchaseRequisitionBillInfo = purchaseOrderBillInfo.SuperiorInfo as PurchaseRequisitionBillInfo;
                            if(purchaseRequisitionBillInfo == null) RefreshPurchaseOrderCache(purchaseOrderBillInfo,_returnedBillRepository);
                            else RefreshPurchaseRequisitionCache(purchaseRequisitionBillInfo,_returnedBillRepository);
                        }
                        else
                        {
                            var inquireBillInfo = quoteBillInfo.SuperiorInfo as InquireBillInfo;
                            if(inquireBillInfo == null) RefreshQuoteCache(quoteBillInfo,_returnedBillRepository);
                            else
                            {
                                var purchaseRequisitionBillInfo = inquireBillInfo.SuperiorInfo as PurchaseRequisitionBillInfo;
                                if(purchaseRequisitionBillInfo == null) RefreshInquireCache(inquireBillInfo,_returnedBillRepository);
                                else RefreshPurchaseRequisitionCache(purchaseRequisitionBillInfo,_returnedBillRepository);
                            }
                        }
                    }
                }
            }
            else if (billInfo is ReceiverBillInfo)
            {
                // Example: a receiver whose superior is a purchase order, whose superior is a
                // quote with no inquire above it, ends in RefreshQuoteCache(quote,
                // _receiveRepository).
                var edit = billInfo as ReceiverBillInfo;
                var purchaseOrderBillInfo = edit.SuperiorInfo as PurchaseOrderBillInfo;
                if(purchaseOrderBillInfo == null) RefreshReceiverCache(edit,_receiveRepository);
                else
                {
                    var quoteBillInfo = purchaseOrderBillInfo.SuperiorInfo as QuoteBillInfo;
                    if(quoteBillInfo == null)
                    {
                        var purchaseRequisitionBillInfo = purchaseOrderBillInfo.SuperiorInfo as PurchaseRequisitionBillInfo;
                        if(purchaseRequisitionBillInfo == null) RefreshPurchaseOrderCache(purchaseOrderBillInfo,_receiveRepository);
                        else RefreshPurchaseRequisitionCache(purchaseRequisitionBillInfo,_receiveRepository);
                    }
                    else
                    {
                        var inquireBillInfo = quoteBillInfo.SuperiorInfo as InquireBillInfo;
                        if(inquireBillInfo == null) RefreshQuoteCache(quoteBillInfo,_receiveRepository);
                        else
                        {
                            var purchaseRequisitionBillInfo = inquireBillInfo.SuperiorInfo as PurchaseRequisitionBillInfo;
                            if(purchaseRequisitionBillInfo == null) RefreshInquireCache(inquireBillInfo,_receiveRepository);
                            else RefreshPurchaseRequisitionCache(purchaseRequisitionBillInfo,_receiveRepository);
                        }
                    }
                }
            }
            else if (billInfo is PurchaseOrderBillInfo)
            {
                // A purchase order's superior is either a quote or a requisition. If it is
                // neither, the purchase order itself is the highest bill and is refreshed
                // directly.
                var edit = billInfo as PurchaseOrderBillInfo;
                var quoteBillInfo = edit.SuperiorInfo as QuoteBillInfo;
                if (quoteBillInfo == null)
                {
                    var purchaseRequisitionBillInfo = edit.SuperiorInfo as PurchaseRequisitionBillInfo;
                    if (purchaseRequisitionBillInfo == null) RefreshPurchaseOrderCache(edit, _purchaseOrderBillRepository);
                    else RefreshPurchaseRequisitionCache(purchaseRequisitionBillInfo, _purchaseOrderBillRepository);
                }
                else
                {
                    var inquireBillInfo = quoteBillInfo.SuperiorInfo as InquireBillInfo;
                    if (inquireBillInfo == null) RefreshQuoteCache(quoteBillInfo, _purchaseOrderBillRepository);
                    else
                    {
                        var purchaseRequisitionBillInfo = inquireBillInfo.SuperiorInfo as PurchaseRequisitionBillInfo;
                        if (purchaseRequisitionBillInfo == null) RefreshInquireCache(inquireBillInfo, _purchaseOrderBillRepository);
                        else RefreshPurchaseRequisitionCache(purchaseRequisitionBillInfo, _purchaseOrderBillRepository);
                    }
                }
            }
            else if (billInfo is QuoteBillInfo)
            {
                // A quote climbs through an inquire bill to a requisition when those links exist.
                // Otherwise the highest bill reached is refreshed.
                var edit = billInfo as QuoteBillInfo;
                var inquireBillInfo = edit.SuperiorInfo as InquireBillInfo;
                if (inquireBillInfo == null) RefreshQuoteCache(edit,_quoteBillRepository);
                else
                {
                    var purchaseRequisitionBillInfo = inquireBillInfo.SuperiorInfo as PurchaseRequisitionBillInfo;
                    if (purchaseRequisitionBillInfo == null) RefreshInquireCache(inquireBillInfo, _quoteBillRepository);
                    else RefreshPurchaseRequisitionCache(purchaseRequisitionBillInfo, _quoteBillRepository);
                }
            }
            else if (billInfo is InquireBillInfo)
            {
                // An inquire bill's only higher link handled here is a purchase requisition.
                var edit = billInfo as InquireBillInfo;
                var purchaseRequisitionBillInfo = edit.SuperiorInfo as PurchaseRequisitionBillInfo;
                if (purchaseRequisitionBillInfo == null) RefreshInquireCache(edit, _inquireBillRepository);
                else RefreshPurchaseRequisitionCache(purchaseRequisitionBillInfo, _inquireBillRepository);
            }
            else if (billInfo is PurchaseRequisitionBillInfo)
            {
                // A requisition is already the top of the chain, so it is refreshed directly with
                // its own repository.
                RefreshPurchaseRequisitionCache(billInfo, _purchaseRequisitionBillRepository);
            }
                // Returns the base save's result whichever refresh path ran. When the transaction
                // scope did not run the lambda, this is null.
                return result;
        }

        /// <summary>
        /// Refreshes a receiver bill and the returned bills under it. The passed repository
        /// refreshes the bill and its returned bills. The receiver repository also reloads the bill
        /// and refreshes its product lines and subordinates.
        /// </summary>
        private object RefreshReceiverCache(object billInfo, IBillRepository repository)
        {
            // A null repository falls back to the receiver repository, which Save must already
            // have resolved.
            if (repository == null)
            {
                repository = _receiveRepository;
            }
            // Exact type match only: null, other bill types and subclasses of ReceiverBillInfo are
            // returned unchanged without any refresh.
            if (billInfo == null || billInfo.GetType() != typeof (ReceiverBillInfo)) return billInfo;
            // The bill is looked up again by the passed object through the caller's repository.
            // Later steps work on this loaded copy rather than on the argument.
            var current = repository.Get<ReceiverBillInfo>(billInfo);
            // A deleted bill stops the refresh. In this case the loaded copy is returned instead
            // of the argument.
            if (current.IsDeleted) return current;
            // Refreshes the bill in the caller's repository first, then loads and refreshes it
            // separately through the receiver repository, so both repositories end up holding
            // current state.
            repository.Refresh(current);
            // Product lines and subordinate bills are refreshed only through the receiver
            // repository, and only when that copy is not deleted.
            var db = _receiveRepository.Get<ReceiverBillInfo>(billInfo);
            if (!db.IsDeleted)
            {
                _receiveRepository.Refresh(db);
                if (db.ProdInfos != null)
                {
                    foreach (var item in db.ProdInfos)
                    {
                        _receiveRepository.Refresh(item);
                    }
                }
                if (db.SubordinateInfos != null)
                {
                    foreach (var item in db.SubordinateInfos)
                    {
                        _receiveRepository.Refresh(item);
                    }
                }
            }
            // Returned bills hanging off the receiver are refreshed through the caller's
            // repository, not the receiver repository.
            if (current.ReturnedBillInfos != null)
            {
                foreach (var item in current.ReturnedBillInfos)
                {
                    repository.Refresh(item);
                }
            }
            return billInfo;
        }

        /// <summary>
        /// Same pattern as the receiver refresh, one level higher. It refreshes a purchase order in
        /// both repositories, then walks its receiver bills and each receiver's returned bills.
        /// </summary>
        private object RefreshPurchaseOrderCache(object billInfo, IBillRepository repository)
        {
            if (repository == null)
            {
                repository = _purchaseOrderBillRepository;
            }
            if (billInfo == null || billInfo.GetType() != typeof (PurchaseOrderBillInfo)) return billInfo;
            var current = repository.Get<PurchaseOrderBillInfo>(billInfo);
            if (current.IsDeleted) return current;
            repository.Refresh(current);
            var db = _purchaseOrderBillRepository.Get<PurchaseOrderBillInfo>(billInfo);
            if (!db.IsDeleted)
            {
                _purchaseOrderBillRepository.Refresh(db);
                if (db.ProdInfos != null)
                {
                    foreach (var item in db.ProdInfos)
                    {
                        _purchaseOrderBillRepository.Refresh(item);
                    }
                }
                if (db.SubordinateInfos != null)
                {
                    foreach (var item in db.SubordinateInfos)
                    {
                        _purchaseOrderBillRepository.Refresh(item);
                    }
                }
            }
            // Two levels down: each receiver is refreshed, then its returned bills. A receiver
            // with null ReturnedBillInfos is skipped after its own refresh.
            if (current.ReceiverBillInfos != null)
            {
                foreach (var item in current.ReceiverBillInfos)
                {
                    repository.Refresh(item);
                    if (item.ReturnedBillInfos == null) continue;
                    foreach (var returnedItem in item.ReturnedBillInfos)
                    {
                        repository.Refresh(returnedItem);
                    }
                }
            }
            return billInfo;
        }

        /// <summary>
        /// Refreshes a quote bill, then walks down from it: subordinate purchase orders, their
        /// receivers, then the receivers' returned bills.
        /// </summary>
        private object RefreshQuoteCache(object billInfo, IBillRepository repository)
        {
            if (repository == null)
            {
                repository = _quoteBillRepository;
            }
            if (billInfo == null || billInfo.GetType() != typeof (QuoteBillInfo)) return billInfo;
            var current = repository.Get<QuoteBillInfo>(billInfo);
            if (current.IsDeleted) return current;
            repository.Refresh(current);
            var db = _quoteBillRepository.Get<QuoteBillInfo>(billInfo);
            if (!db.IsDeleted)
            {
                _quoteBillRepository.Refresh(db);
                if (db.ProdInfos != null)
                {
                    foreach (var item in db.ProdInfos)
                    {
                        _quoteBillRepository.Refresh(item);
                    }
                }
                if (db.SubordinateInfos != null)
                {
                    foreach (var item in db.SubordinateInfos)
                    {
                        _quoteBillRepository.Refresh(item);
                    }
                }
            }
            // Here SubordinateInfos is walked as the purchase orders under the quote, each with
            // its ReceiverBillInfos. Every level is refreshed through the caller's repository.
            if (current.SubordinateInfos != null)
            {
                foreach (var item in current.SubordinateInfos)
                {
                    repository.Refresh(item);
                    if (item.ReceiverBillInfos == null) continue;
                    foreach (var item1 in item.ReceiverBillInfos)
                    {
                        repository.Refresh(item1);
                        if (item1.ReturnedBillInfos == null) continue;
                        foreach (var item2 in item1.ReturnedBillInfos)
                        {
                            repository.Refresh(item2);
                        }
                    }
                }
            }
            return billInfo;
        }

        /// <summary>
        /// Refreshes an inquire bill, then walks four levels below it: quotes, purchase orders,
        /// receivers and returned bills.
        /// </summary>
        private object RefreshInquireCache(object billInfo, IBillRepository repository)
        {
            if (repository == null)
            {
                repository = _inquireBillRepository;
            }
            if (billInfo == null || billInfo.GetType() != typeof (InquireBillInfo)) return billInfo;
            var current = repository.Get<InquireBillInfo>(billInfo);
            if (current.IsDeleted) return current;
            repository.Refresh(current);
            var db = _inquireBillRepository.Get<InquireBillInfo>(billInfo);
            if (!db.IsDeleted)
            {
                _inquireBillRepository.Refresh(db);
                if (db.ProdInfos != null)
                {
                    foreach (var item in db.ProdInfos)
                    {
                        _inquireBillRepository.Refresh(item);
                    }
                }
                if (db.SubordinateInfos != null)
                {
                    foreach (var item in db.SubordinateInfos)
                    {
                        _inquireBillRepository.Refresh(item);
                    }
                }
            }
            // Each level is refreshed before its children are read. A null child collection ends
            // the walk for that branch only.
            if (current.SubordinateInfos != null)
            {
                foreach (var item in current.SubordinateInfos)
                {
                    repository.Refresh(item);
                    if (item.SubordinateInfos == null) continue;
                    foreach (var item1 in item.SubordinateInfos)
                    {
                        repository.Refresh(item1);
                        if (item1.ReceiverBillInfos == null) continue;
                        foreach (var item2 in item1.ReceiverBillInfos)
                        {
                            repository.Refresh(item2);
                            if (item2.ReturnedBillInfos == null) continue;
                            foreach (var item3 in item2.ReturnedBillInfos)
                            {
                                repository.Refresh(item3);
                            }
                        }

                    }
                }
            }
            return billInfo;
        }

        /// <summary>
        /// Refreshes a purchase requisition, then walks both routes down from it: direct purchase
        /// orders, and inquire bills with their quotes.
        /// </summary>
        private object RefreshPurchaseRequisitionCache(object billInfo, IBillRepository repository)
        {
            if (repository == null)
            {
                repository = _purchaseRequisitionBillRepository;
            }
            if (billInfo == null || billInfo.GetType() != typeof (PurchaseRequisitionBillInfo)) return billInfo;
            var current = repository.Get<PurchaseRequisitionBillInfo>(billInfo);
            if (current.IsDeleted) return current;
            repository.Refresh(current);
            // Same reload through the requisition's own repository as in the other helpers. It
            // refreshes product lines and subordinates only when not deleted.
            var db = _purchaseRequisitionBillRepository.Get<PurchaseRequisitionBillInfo>(billInfo);
            if (!db.IsDeleted)
            {
                _purchaseRequisitionBillRepository.Refresh(db);
                if (db.ProdInfos != null)
                {
                    foreach (var item in db.ProdInfos)
                    {
                        _purchaseRequisitionBillRepository.Refresh(item);
                    }
                }
                if (db.SubordinateInfos != null)
                {
                    foreach (var item in db.SubordinateInfos)
                    {
                        _purchaseRequisitionBillRepository.Refresh(item);
                    }
                }
            }
            //采购订单
            foreach (var item in current.PurchaseOrderBillInfos)
            {
                // Direct route from the requisition: purchase orders, then their receivers, then
                // the receivers' returned bills. Unlike the nested collections,
                // PurchaseOrderBillInfos itself is iterated without a null check.
                repository.Refresh(item);
                if (item.ReceiverBillInfos == null) continue;
                foreach (var item1 in item.ReceiverBillInfos)
                {
                    repository.Refresh(item1);
                    if (item1.ReturnedBillInfos == null) continue;
                    foreach (var item2 in item1.ReturnedBillInfos)
                    {
                        repository.Refresh(item2);
                    }
                }
            }
            //询比价 单
            foreach (var item2 in current.InquireBillInfos)
            {
                // Inquiry route: inquire bills, their quotes, those quotes' purchase orders,
                // receivers and returned bills. Everything is refreshed through the caller's
                // repository.
                repository.Refresh(item2);
                if (item2.SubordinateInfos == null) continue;
                foreach (var item in item2.SubordinateInfos)
                {
                    repository.Refresh(item);
                    if (item.SubordinateInfos == null) continue;
                    foreach (var item1 in item.SubordinateInfos)
                    {
                        repository.Refresh(item1);
                        if (item1.ReceiverBillInfos == null) continue;
                        foreach (var item3 in item1.ReceiverBillInfos)
                        {
                            repository.Refresh(item3);
                            if (item3.ReturnedBillInfos == null) continue;
                            foreach (var item4 in item3.ReturnedBillInfos)
                            {
                                repository.Refresh(item4);
                            }
                        }
                    }
                }
            }
            // Returns the argument, not the loaded copy, once the refresh completes. Only the
            // deleted case returns the loaded copy.
            return billInfo;
        }
        #endregion
    }
    
}
