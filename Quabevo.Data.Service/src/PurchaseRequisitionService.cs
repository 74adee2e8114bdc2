/*
 * Wraps several repositories to serve purchase requisition bills together with their product
 * lines, attachments, supplier, linked purchase orders and inquiry bills. Reads load a bill and
 * then fill in its related data through GetRelativeEntity, and the list read also works out an
 * order status for each bill. Save routes each bill to insert, modify or delete by its Id and
 * IsDeleted flag. Each write runs inside an ambient UnitOfWork that is completed only after the
 * main row and all child rows are written.
 */
namespace Quabevo.Data.Service {
	using Quabevo.Core.Common;
	using Quabevo.Core.Common.Helpers;
	using Quabevo.Core.Container;
	using Quabevo.Core.DapperWrapper;
	using Quabevo.Core.Infrastructure;
	using Quabevo.Core.ViewModelComponent;
	using Quabevo.Core.ViewModelComponent.Special;
	using Quabevo.Data.Entity;
	using Quabevo.Data.Repository;
	using Quabevo.Data.Repository.Interface;
	using Quabevo.Data.Service.Interface;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class PurchaseRequisitionService: IPurchaseRequisitionService {
		#region Field

		/// <summary>
		/// The repositories are supplied once through the constructor and only read afterwards; the
		/// purchase order line repository is used only to work out order status in the list read.
		/// </summary>
		private IPurchaseRequisitionRepository _purchaseRequisitionRepository;
		private IProdInfoOfPurchaseRequisitionRepository _prodInfoOfPurchaseRequisitionRepository;
		private IAttachmentInfoOfBILLRepository _attachmentInfoOfBILLRepository;
		private IProdInfoOfPurchaseOrderRepository _prodInfoOfPurchaseOrderRepository;
		#endregion Field
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PurchaseRequisitionService" /> class.
		/// </summary>
		public PurchaseRequisitionService(IPurchaseRequisitionRepository purchaseRequisitionRepository,
				 IProdInfoOfPurchaseRequisitionRepository prodInfoOfPurchaseRequisitionRepository,
				 IAttachmentInfoOfBILLRepository attachmentInfoOfBILLRepository,
			 IProdInfoOfPurchaseOrderRepository prodInfoOfPurchaseOrderRepository) {
			_purchaseRequisitionRepository = purchaseRequisitionRepository;
			_prodInfoOfPurchaseRequisitionRepository = prodInfoOfPurchaseRequisitionRepository;
			_attachmentInfoOfBILLRepository = attachmentInfoOfBILLRepository;
			_prodInfoOfPurchaseOrderRepository = prodInfoOfPurchaseOrderRepository;
		}

		#endregion Constructors
		#region Method
		/// <summary>
		/// 动态获取的比较大致的数目
		/// </summary>
		public long GetMaxCount() {
			// A null estimate from the repository becomes 0.
			return _purchaseRequisitionRepository.GetMaxCount() ?? 0;
		}

		/// <summary>
		/// 获取所有BillInfo(可带分页)
		/// </summary>
		public List<PurchaseRequisitionBillInfo> GetPurchaseRequisitionBillInfos(bool ispage = false, int page = 0, int resultsPerPage = 1000) {
			//根据自定义属性内容获取内容
			resultsPerPage = AppSetting.LoadData().PurchaseRequisitionFirstLoadCount;
			// Whatever page size the caller passed, the size comes from the application setting
			// read just above.
			List<PurchaseRequisitionBillInfo> prbillInfos = _purchaseRequisitionRepository.GetViewList(ispage ? page : -1, resultsPerPage).ToList();
			//关联子表内容
			List<ProdInfoOfPurchaseRequisition> prodInfos = _prodInfoOfPurchaseRequisitionRepository.GetSimpleList().ToList();
			var orderprodInfos = _prodInfoOfPurchaseOrderRepository.GetSimpleList().ToList();
			var orderedBillNos = _purchaseRequisitionRepository.GetOrderedBillNos().ToList();
			Dictionary<string, IEnumerable<ProdInfoOfPurchaseOrder>> orderbills = new Dictionary<string, IEnumerable<ProdInfoOfPurchaseOrder>>();

			// Builds a map from each requisition bill number to the purchase order lines of all
			// order bills recorded for it. If a key repeats, only its first entry is kept.
			foreach (var kv in orderedBillNos) {
				if (!orderbills.ContainsKey(kv.Key))
					orderbills.Add(kv.Key, (from orderbillNo in kv.Value
											from orderedListProd in orderprodInfos
											where orderbillNo == orderedListProd.FK_BILL_NO
											select orderedListProd).ToList());
			}
			foreach (PurchaseRequisitionBillInfo bill in prbillInfos) {
				//明细
				bill.ProdInfos = prodInfos.FindAll(x => x.FK_BILL_NO == bill.BillNo);
				// Bills with no recorded orders keep whatever Status the repository gave them.
				if (orderbills.ContainsKey(bill.BillNo)) {
					var purchaseddNum = orderbills[bill.BillNo].Sum(tr => tr.Quantity);
					var requestNum = bill.ProdInfos.Sum(tr => tr.Quantity);

					// For example, ordered quantities of 6 and 4 against requested quantities of 5
					// and 3 give 10 >= 8, so the full-order status is set; an ordered total of 7
					// gives the partial status. A null total also leads to the partial status.
					if (purchaseddNum >= requestNum && purchaseddNum != null && requestNum != null) {
						bill.Status = "全部订购";
					} else {
						bill.Status = "部分订购";
					}
				}
			}
			return prbillInfos;
		}

		/// <summary>
		/// 获取附件信息
		/// </summary>
		public IList<AttachmentInfoOfBill> GetAttachmentInfo(string billNo) {
			return _attachmentInfoOfBILLRepository.GetAttachmentInfo(billNo);
		}

		/// <summary>
		/// 获取物品信息(根据编号)
		/// </summary>
		public List<ProdInfoOfPurchaseRequisition> GetProdInfoOfBills(string billNo) {
			return _prodInfoOfPurchaseRequisitionRepository.GetProdInfoOfBills(billNo);
		}

		/// <summary>
		/// 根据id获取单据主表、子表、供应商和附件信息
		/// </summary>
		public PurchaseRequisitionBillInfo GetPurchaseRequisitionBillInfo(long id) {
			var entity = _purchaseRequisitionRepository.GetPurchaseRequisitionBillInfo(id);
			return GetRelativeEntity(entity);
		}

		/// <summary>
		/// 根据编号获取单据主表、子表、供应商和附件信息
		/// </summary>
		public PurchaseRequisitionBillInfo GetPurchaseRequisitionBillInfo(string billNo) {
			var entity = _purchaseRequisitionRepository.GetPurchaseRequisitionBillInfo(billNo);
			return GetRelativeEntity(entity);
		}

		/// <summary>
		/// 获取订购状态
		/// </summary>
		public string GetOrderStatus(string billNo) {
			return _purchaseRequisitionRepository.GetOrderStatus(billNo);
		}

		/// <summary>
		/// 保存多个单据信息
		/// </summary>
		public void Save(List<PurchaseRequisitionBillInfo> billInfos) {
			using (UnitOfWork unitOfWork = new UnitOfWork(UnitOfWorkOption.Ambient)) {
				foreach (PurchaseRequisitionBillInfo billInfo in billInfos) {
					// Each nested Save opens its own ambient unit of work inside this one, and
					// Complete below runs only if every bill saved without throwing.
					Save(billInfo);
				}
				unitOfWork.Complete();
			}
		}

		/// <summary>
		/// 保存单据信息
		/// </summary>
		public void Save(PurchaseRequisitionBillInfo billIndfo) {
			if (billIndfo == null) return;
			// The placeholder value "无" from the Employee and Department fields is stored as an
			// empty string.
			billIndfo.Employee = billIndfo.Employee == "无" ? "" : billIndfo.Employee;
			billIndfo.Department = billIndfo.Department == "无" ? "" : billIndfo.Department;
			// An Id above zero means the bill already exists, so it is either deleted or modified;
			// any other Id, zero included, leads to an insert.
			if (billIndfo.Id > 0)
				if (billIndfo.IsDeleted) {
					DeleteBillInfo(billIndfo);
				} else
					ModifyBillInfo(billIndfo);
			else
				InsertBillInfo(billIndfo);
		}

		/// <summary>
		/// 插入单据信息
		/// </summary>
		public void InsertBillInfo(PurchaseRequisitionBillInfo billInfo) {
			using (UnitOfWork unitOfWork = new UnitOfWork(UnitOfWorkOption.Ambient)) {
				billInfo.AddedTime = DateTime.Now;
				billInfo.UpdatedTime = DateTime.Now;
				// The main bill is written first, and its BillNo is then copied onto each
				// attachment and product line as their foreign key before they are inserted.
				_purchaseRequisitionRepository.InsertPurchaseRequisitionBillInfo(billInfo);
				if (billInfo.AttachmentInfos != null) {
					foreach (var temp in billInfo.AttachmentInfos) {
						temp.FK_BILL_NO = billInfo.BillNo;
						_attachmentInfoOfBILLRepository.InsertAttachmentInfo(temp);
					}
				}
				if (billInfo.ProdInfos != null) {
					foreach (var temp in billInfo.ProdInfos) {
						temp.FK_BILL_NO = billInfo.BillNo;
						_prodInfoOfPurchaseRequisitionRepository.InsertProdInfoOfBill(temp);
					}
				}
				unitOfWork.Complete();
			}
		}

		/// <summary>
		/// 编辑单据信息
		/// </summary>
		public void ModifyBillInfo(PurchaseRequisitionBillInfo billInfo) {
			// The stored children are read before the unit of work opens, so the old rows are
			// known before any new rows are written.
			var attachments = _attachmentInfoOfBILLRepository.GetAttachmentInfo(billInfo.BillNo).ToList();
			var pris = _prodInfoOfPurchaseRequisitionRepository.GetProdInfoOfBills(billInfo.BillNo);
			using (UnitOfWork unitOfWork = new UnitOfWork(UnitOfWorkOption.Ambient)) {
				billInfo.UpdatedTime = DateTime.Now;
				_purchaseRequisitionRepository.UpdatePurchaseRequisitionBillInfo(billInfo);
				// Children are replaced as a whole: a null collection leaves the stored rows
				// untouched, while an empty list deletes them all and inserts nothing.
				if (billInfo.AttachmentInfos != null) {
					foreach (var temp in attachments) {
						_attachmentInfoOfBILLRepository.DeleteAttachmentInfo(temp);
					}
					foreach (var temp in billInfo.AttachmentInfos) {
						temp.FK_BILL_NO = billInfo.BillNo;
						_attachmentInfoOfBILLRepository.InsertAttachmentInfo(temp);
					}
				}
				if (billInfo.ProdInfos != null) {
					foreach (var temp in pris) {
						_prodInfoOfPurchaseRequisitionRepository.DeleteProdInfoOfBill(temp);
					}

					foreach (var temp in billInfo.ProdInfos) {
						temp.FK_BILL_NO = billInfo.BillNo;
						_prodInfoOfPurchaseRequisitionRepository.InsertProdInfoOfBill(temp);
					}
				}
				unitOfWork.Complete();
			}
		}
		/// <summary>
		/// 更新主上表信息
		/// </summary>
		public void UpdateMainBillInfo(PurchaseRequisitionBillInfo current) {
			_purchaseRequisitionRepository.UpdatePurchaseRequisitionBillInfo(current);
		}
		/// <summary>
		/// 删除单据信息
		/// </summary>
		public void DeleteBillInfo(PurchaseRequisitionBillInfo billInfo) {
			// Reloads product lines and attachments from the repositories over those on the passed
			// object, so the rows that get deleted are the stored ones, not the caller's copies.
			billInfo = GetRelativeEntity(billInfo);
			using (UnitOfWork unitOfWork = new UnitOfWork(UnitOfWorkOption.Ambient)) {
				// The main bill row is written with an update rather than removed, while its child
				// rows are deleted.
				_purchaseRequisitionRepository.UpdatePurchaseRequisitionBillInfo(billInfo);
				if (billInfo.AttachmentInfos != null) {
					foreach (var temp in billInfo.AttachmentInfos) {
						_attachmentInfoOfBILLRepository.DeleteAttachmentInfo(temp);
					}
				}
				if (billInfo.ProdInfos != null) {
					foreach (var temp in billInfo.ProdInfos) {
						_prodInfoOfPurchaseRequisitionRepository.DeleteProdInfoOfBill(temp);
					}
				}
				unitOfWork.Complete();
			}
			//清空附件目录
			var path = SOACaller.UrlHelper.GetAttachmentPath(); ;
			path = System.IO.Path.Combine(path, billInfo.BillNo);
			FileHelper.ClearDir(path);
		}

		/// <summary>
		/// 获得影像
		/// </summary>
		public PurchaseRequisitionBillInfo GetMirror(long id) {
			// The placeholder carries only the Id, so its Status is null and the reload below
			// starts from that value.
			PurchaseRequisitionBillInfo temp = new PurchaseRequisitionBillInfo();
			temp.Id = id;
			return this.GetMirror(temp);
		}
		/// <summary>
		/// Reloads a bill by Id when it is above zero, otherwise by BillNo, taking the first match.
		/// The caller's Status is copied onto the reloaded bill, and related data is added unless
		/// isRelatedDataInclude is false. Returns null if the input is null or nothing matches.
		/// </summary>
		public PurchaseRequisitionBillInfo GetMirror(
			PurchaseRequisitionBillInfo billInfo, bool isRelatedDataInclude = true) {
			if (billInfo == null) return null;
			string status = billInfo.Status;
			if (billInfo.Id > 0) {
				billInfo = this.GetListByCondition<PurchaseRequisitionBillInfo>("Id", billInfo.Id).FirstOrDefault();
			} else {
				billInfo = this.GetListByCondition<PurchaseRequisitionBillInfo>("BillNo", billInfo.BillNo).FirstOrDefault();
			}
			if (billInfo != null) {
				billInfo.Status = status;
				if (!isRelatedDataInclude) {
					return billInfo;
				}
				return GetRelativeEntity(billInfo);
			} else {
				return null;
			}
		}
		/// <summary>
		/// 获得相关实体
		/// </summary>
		public PurchaseRequisitionBillInfo GetRelativeEntity(PurchaseRequisitionBillInfo billInfo) {
			// Fills the bill in place and returns the same object; the bill must not be null.
			billInfo.ProdInfos = GetProdInfoOfBills(billInfo.BillNo);
			billInfo.AttachmentInfos = GetAttachmentInfo(billInfo.BillNo);
			// The supplier is found by matching SupplierNo against the bill's FK_SUPPLIER_NO, and
			// its SupplierCustomNo is copied only when a match exists.
			billInfo.SupplierInfo = this.GetListByCondition<Quabevo.Data.Entity.SupplierInfo>("SupplierNo", billInfo.FK_SUPPLIER_NO).FirstOrDefault();
			if (billInfo.SupplierInfo != null) {
				billInfo.SupplierCustomNo = billInfo.SupplierInfo.SupplierCustomNo;
			}
			// Purchase orders and inquiry bills are linked through their
			// FK_PURCHASE_REQUISITION_BILL_NO column holding this bill's number.
			billInfo.PurchaseOrderBillInfos = GetListByCondition<PurchaseOrderBillInfo>("FK_PURCHASE_REQUISITION_BILL_NO", billInfo.BillNo).ToList();
			billInfo.InquireBillInfos = GetListByCondition<InquireBillInfo>("FK_PURCHASE_REQUISITION_BILL_NO", billInfo.BillNo).ToList();
			return billInfo;
		}
		/// <summary>
		/// 获取记录数
		/// </summary>
		public int GetRowCount(bool isincludeDeleted = false) {
			return _purchaseRequisitionRepository.GetRowCount(isincludeDeleted);
		}
		/// <summary>
		/// 明细单据基本数据
		/// </summary>
		public IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true) where T : class, IEntity {
			// Passes the column name, value and flags straight to the requisition repository,
			// which is also used here to query supplier, purchase order and inquiry entities.
			return _purchaseRequisitionRepository.GetListByCondition<T>(columnName, value, isEqual, removeDelete);
		}
		/// <summary>
		/// 获取未订购单据数量
		/// </summary>
		public int GetNotOrdersCount() {
			return _purchaseRequisitionRepository.GetNotOrdersCount();
		}

		/// <summary>
		/// 是否编号单据存在相关单据
		/// </summary>
		public bool HasRelevantBill(string billNo) {
			return _purchaseRequisitionRepository.HasRelevantBill(billNo);
		}
		#endregion Method
	}
}
