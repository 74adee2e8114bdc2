/*
 * Declares the operations for contract records: single lookups by supplier name or bill number, a
 * full or paged list, the product rows of a contract, two counts and Save, alongside the shared
 * ICommonHandler members.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Interface;

namespace Quabevo.Data.Service
{
    public interface IContractService : ICommonHandler<ContractInfo>
    {
        ContractInfo GetLatestContract(String SupplierName);

        bool CheckIsSameCustomNoInNormal(ContractInfo _currentInfo);

        List<ContractInfo> GetContracts(bool ispage = false, int page = 0, int resultsPerPage = 1000);

        List<ProdInfoOfContract> GetProdInfoOfContract(String BillNo);

        ContractInfo GetContractByBillNo(string BillNo);

        long GetValidContractsCount();
        long GetMaxCount();
        void Save(ContractInfo item);
    }
}
