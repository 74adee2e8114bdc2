/*
 * Coordinates contract records with their product lines, per-line discount rows and attachments
 * across several repositories. Save is the entry point for writes. It blanks placeholder mode
 * fields, then routes by Id and IsDeleted to InsertContract, UpdateContract or DeleteContract.
 * Insert and update set timestamps and copy the supplier key from SupplierInfo. They then write
 * child rows keyed by the contract's BillNo inside one required unit of work. Reads either
 * delegate straight to a repository or, through GetMirror and GetRelativeEntity, reload a contract
 * by Id and attach its products, attachments and supplier.
 */
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Repository.PurchaseOrderBill;
using Quabevo.Data.Service.Interface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Quabevo.Data.Service
{
	public class ContractService : IContractService, ICommonHandler<ContractInfo>
	{
		private IContractRepository contractrepository;

		private IProdInfoOfContractRepository prodInfoOfContractRepository;

		private IAttachmentInfoOfBILLRepository attachmentInfoOfBILLRepository;

		/// <summary>
		/// Only GetRelativeEntity uses this field, to load attachments; every attachment insert and
		/// delete goes through attachmentInfoOfBILLRepository.
		/// </summary>
		private AttachmentInfoOfBILLRepository purchaseOrderRepository;

		private ProdCategoryInfoRepository prodCategoryInfoRepository;

		private SupplierInfoRepository supplierInfoService;

		private ProdInfoRepository prodInfoRepository;

		private BillprodOfContractRepository billprodOfContractRepository;

		public ContractService(IContractRepository _contractrepository, AttachmentInfoOfBILLRepository _purchaseOrderRepository, IProdInfoOfContractRepository _prodInfoOfContractRepository, IAttachmentInfoOfBILLRepository _attachmentInfoOfBILLRepository, ProdCategoryInfoRepository _prodCategoryInfoRepository, SupplierInfoRepository _supplierInfoService, ProdInfoRepository _prodInfoRepository, BillprodOfContractRepository _billprodOfContractRepository)
		{
			this.contractrepository = _contractrepository;
			this.prodInfoOfContractRepository = _prodInfoOfContractRepository;
			this.attachmentInfoOfBILLRepository = _attachmentInfoOfBILLRepository;
			this.purchaseOrderRepository = _purchaseOrderRepository;
			this.prodCategoryInfoRepository = _prodCategoryInfoRepository;
			this.supplierInfoService = _supplierInfoService;
			this.prodInfoRepository = _prodInfoRepository;
			this.billprodOfContractRepository = _billprodOfContractRepository;
		}

		public ContractInfo GetLatestContract(string SupplierName)
		{
			return this.contractrepository.GetLatestContract(SupplierName);
		}

		public bool CheckIsSameCustomNoInNormal(ContractInfo _currentInfo)
		{
			return this.contractrepository.CheckIsSameCustomNoInNormal(_currentInfo);
		}

		/// <summary>
		/// When ispage is true, the passed resultsPerPage is discarded and replaced by
		/// ContractFirstLoadCount from the loaded settings. Otherwise page and resultsPerPage are
		/// unused and the repository's full GetContracts list is returned.
		/// </summary>
		public List<ContractInfo> GetContracts(bool ispage = false, int page = 0, int resultsPerPage = 1000)
		{
			List<ContractInfo> result;
			if (ispage)
			{
				resultsPerPage = AppSetting.LoadData().ContractFirstLoadCount;
				result = this.contractrepository.GetContractsByPage(page, resultsPerPage);
			}
			else
			{
				result = this.contractrepository.GetContracts();
			}
			return result;
		}

		public void InsertContract(ContractInfo item)
		{
			// All writes below share one required unit of work, and Complete is reached only after
			// every insert has returned without throwing.
			using (UnitOfWork unitOfWork = new UnitOfWork(UnitOfWorkOption.Required))
			{
				item.AddedTime = DateTime.Now;
				item.UpdatedTime = DateTime.Now;
				// SupplierInfo must be non-null here, because its SupplierNo becomes the stored
				// foreign key.
				item.FK_SUPPLIER_NO = item.SupplierInfo.SupplierNo;
				this.contractrepository.InsertContract(item);
				// Insert reads UIProdInfos, whereas UpdateContract reads ProdInfos. A null list
				// simply skips that kind of child row.
				if (item.UIProdInfos != null)
				{
					foreach (ProdInfoOfContract current in item.UIProdInfos)
					{
						// Each line is tagged with a fixed type string and linked by BillNo. Only
						// after the line is stored does InsertBillprodOfContract write its
						// companion row.
						current.PROD_TYPE = "ProdInfoOfContract";
						current.FK_BILL_NO = item.BillNo;
						this.prodInfoOfContractRepository.InsertProdInfoOfContract(current);
						this.InsertBillprodOfContract(current);
					}
				}
				if (item.AttachmentInfos != null)
				{
					foreach (AttachmentInfoOfBill current2 in item.AttachmentInfos)
					{
						current2.FK_BILL_NO = item.BillNo;
						this.attachmentInfoOfBILLRepository.InsertAttachmentInfo(current2);
					}
				}
				unitOfWork.Complete();
			}
		}

		/// <summary>
		/// Removes the contract through the repository, then clears the folder named after BillNo
		/// under the attachment root, for example root/BillNo.
		/// </summary>
		public void DeleteContract(ContractInfo item)
		{
			this.contractrepository.DeleteContract(item);
			string text = UrlHelper.GetAttachmentPath();
			text = Path.Combine(text, item.BillNo);
			FileHelper.ClearDir(text);
		}

		public void UpdateContract(ContractInfo BillInfo)
		{
			// Stored product lines and attachments are read before the unit of work opens, so the
			// delete passes below act on what was saved, not on the incoming lists.
			List<ProdInfoOfContract> source = this.prodInfoOfContractRepository.GetProdInfoOfContract(BillInfo.BillNo);
			IList<AttachmentInfoOfBill> list = this.attachmentInfoOfBILLRepository.GetAttachmentInfo(BillInfo.BillNo).ToList<AttachmentInfoOfBill>();
			using (UnitOfWork unitOfWork = new UnitOfWork(UnitOfWorkOption.Required))
			{
				BillInfo.UpdatedTime = DateTime.Now;
				BillInfo.FK_SUPPLIER_NO = BillInfo.SupplierInfo.SupplierNo;
				this.contractrepository.UpdateContract(BillInfo);
				// A deleted flag here removes all stored product lines, their discount rows and
				// attachments, while the contract row itself is still updated. Save sends deleted
				// items that have an Id to DeleteContract instead.
				if (BillInfo.IsDeleted)
				{
					foreach (ProdInfoOfContract current in source)
					{
						this.prodInfoOfContractRepository.DeleteProdInfoOfContract(current);
						// Discount rows are deleted by Id alone, matching the product line's Id
						// that InsertBillprodOfContract gave them.
						BillProdInfoOfContract deletedProdInfo = new BillProdInfoOfContract();
						deletedProdInfo.Id = current.Id;
						BillProdInfoOfContract item = deletedProdInfo;
						this.billprodOfContractRepository.DeleteBillprodOfContract(item);
					}
					foreach (AttachmentInfoOfBill current2 in list)
					{
						this.attachmentInfoOfBILLRepository.DeleteAttachmentInfo(current2);
					}
					unitOfWork.Complete();
				}
				else
				{
					// A null ProdInfos leaves the stored lines untouched. An empty list deletes
					// them all and inserts none.
					if (BillInfo.ProdInfos != null)
					{
						foreach (ProdInfoOfContract current3 in source)
						{
							this.prodInfoOfContractRepository.DeleteProdInfoOfContract(current3);
							BillProdInfoOfContract oldProdInfo = new BillProdInfoOfContract();
							oldProdInfo.Id = current3.Id;
							BillProdInfoOfContract item2 = oldProdInfo;
							this.billprodOfContractRepository.DeleteBillprodOfContract(item2);
						}
						foreach (ProdInfoOfContract current4 in BillInfo.ProdInfos)
						{
							current4.PROD_TYPE = "ProdInfoOfContract";
							current4.FK_BILL_NO = BillInfo.BillNo;
							this.prodInfoOfContractRepository.InsertProdInfoOfContract(current4);
							this.InsertBillprodOfContract(current4);
						}
					}
					// Attachments follow the same rule: null keeps them, while any list, even an
					// empty one, replaces the stored set.
					if (BillInfo.AttachmentInfos != null)
					{
						foreach (AttachmentInfoOfBill current5 in list)
						{
							this.attachmentInfoOfBILLRepository.DeleteAttachmentInfo(current5);
						}
						foreach (AttachmentInfoOfBill current6 in BillInfo.AttachmentInfos)
						{
							current6.FK_BILL_NO = BillInfo.BillNo;
							this.attachmentInfoOfBILLRepository.InsertAttachmentInfo(current6);
						}
					}
					unitOfWork.Complete();
				}
			}
		}

		/// <summary>
		/// Every product line gets a matching discount row built from the same line's discount
		/// fields, sharing the line's Id.
		/// </summary>
		private void InsertBillprodOfContract(ProdInfoOfContract prodInfo)
		{
			BillProdInfoOfContract billprodInfoOfContract = new BillProdInfoOfContract();
			billprodInfoOfContract.Id = prodInfo.Id;
			billprodInfoOfContract.IsDiscount = prodInfo.IsDiscount;
			billprodInfoOfContract.CategoryFullName = prodInfo.CategoryName;
			billprodInfoOfContract.ReferencePrice = prodInfo.ReferencePrice;
			billprodInfoOfContract.DiscountRate = prodInfo.DiscountRate;
			this.billprodOfContractRepository.InsertBillprodOfContract(billprodInfoOfContract);
		}

		public List<ProdInfoOfContract> GetProdInfoOfContract(string BillNo)
		{
			return this.prodInfoOfContractRepository.GetProdInfoOfContract(BillNo);
		}

		public long GetMaxCount()
		{
			return this.contractrepository.GetMaxCount();
		}

		public ContractInfo GetContractByBillNo(string BillNo)
		{
			return this.contractrepository.GetContractByBillNo(BillNo);
		}

		public void Save(ContractInfo item)
		{
			// A null item is ignored without error.
			if (item == null)
			{
				return;
			}
			// Each of these three fields becomes an empty string when it holds the literal "无".
			// Any other value, including null, passes through unchanged.
			item.PaymentMode = ((item.PaymentMode == "无") ? "" : item.PaymentMode);
			item.DeliveryMode = ((item.DeliveryMode == "无") ? "" : item.DeliveryMode);
			item.PaymentConvention = ((item.PaymentConvention == "无") ? "" : item.PaymentConvention);
			// An Id above zero with IsDeleted goes to DeleteContract, and an Id above zero without
			// it goes to UpdateContract. An Id of zero or below goes to InsertContract.
			if (item.Id > 0L)
			{
				if (item.IsDeleted)
				{
					this.DeleteContract(item);
				}
				else
				{
					this.UpdateContract(item);
				}
			}
			else
			{
				this.InsertContract(item);
			}
		}

		public int GetRowCount(bool IsincludeDeleted = false)
		{
			// The count is reached through IRespository, so the injected repository must implement
			// that interface or the cast throws InvalidCastException.
			return ((IRespository)this.contractrepository).GetRowCount(IsincludeDeleted);
		}

		public ContractInfo GetMirror(ContractInfo item, bool IsRelatedDataInclude = true)
		{
			// Reloads by Id with deleted rows excluded. FirstOrDefault gives the first match, or
			// null when nothing matches.
			ContractInfo contractInfo = this.GetListByCondition("Id", item.Id, false, true).FirstOrDefault<ContractInfo>();
			ContractInfo result;
			if (!IsRelatedDataInclude)
			{
				result = contractInfo;
			}
			else
			{
				result = this.GetRelativeEntity(contractInfo);
			}
			return result;
		}

		private IEnumerable<ContractInfo> GetListByCondition(string columnName, object value, bool isEqual = false, bool removeDelete = true)
		{
			return ((IRespository)this.contractrepository).GetListByCondition<ContractInfo>(columnName, value, isEqual, removeDelete);
		}

		public ContractInfo GetRelativeEntity(ContractInfo Entity)
		{
			// Fills and returns the same Entity. Each product line's CategoryName is replaced by
			// the full category name of its ProdNo's product, and stays as it was when no product
			// is found.
			Entity.ProdInfos = this.GetProdInfoOfContract(Entity.BillNo);
			foreach (ProdInfoOfContract current in Entity.ProdInfos)
			{
				ProdInfo prodInfo = this.prodInfoRepository.GetProdInfo(current.ProdNo);
				if (prodInfo != null)
				{
					current.CategoryName = this.prodCategoryInfoRepository.GetCategoryFullName(prodInfo.CatCode);
				}
			}
			Entity.AttachmentInfos = this.purchaseOrderRepository.GetAttachmentInfo(Entity.BillNo);
			// The supplier comes from the stored FK_SUPPLIER_NO, which insert and update copy from
			// SupplierInfo.SupplierNo.
			Entity.SupplierInfo = this.supplierInfoService.GetSupplierBySupplierNo(Entity.FK_SUPPLIER_NO);
			return Entity;
		}

		public long GetValidContractsCount()
		{
			return this.contractrepository.GetValidContractsCount();
		}
	}
}
