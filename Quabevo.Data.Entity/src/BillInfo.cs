/*
 * Defines the abstract bill model. BillInfo holds supplier, customer, our-company and contact
 * fields as properties that raise change notifications when set, decides equality by BillNo, and
 * derives a web-origin flag from two client markers. BillInfoWithProd<T> adds detail rows:
 * assigning ProdInfos rebuilds UIProdInfos, the observable collection that the add, remove and
 * total methods work on. Next to the rows it keeps ProdNos, a comma-joined string of UsingProdNo
 * codes. AddProdInfo(ProdInfo) and RemoveProdInfo update it one code at a time, and the bulk
 * select and withdraw methods rebuild it. New rows are built from a ProdInfo by copying its
 * product fields and clearing Quantity and Remarks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Common;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 单据基础信息
    /// </summary>
    public abstract class BillInfo : LightBillInfo
    {
        /// <summary>
        /// Protected so derived bill types can read or write them directly; assigning a field
        /// directly skips the change notification that the matching property raises.
        /// </summary>
        protected string _telNationalNo;
        protected string _telCountryNo;
        protected string _telNo;
        protected string _faxNationalNo;
        protected string _faxCountryNo;
        protected string _faxNo;
        protected SupplierInfo _supplierInfo;
        protected string _contacterName;
        protected string _contacterMobie;
        protected string _email;
        protected string _remarks;
        protected string _responsiblePerson;
        protected double _aggregateQuantity;
        protected decimal _aggregateAmount;

        protected string _supplierName;
        protected string _supplierContacterName;
        protected string _supplierMobie;
        protected string _supplierTelCountryNo;
        protected string _supplierTelNo;
        protected string _supplierFaxCountryNo;
        protected string _supplierFaxNo;
        protected string _supplierEmail;
        protected string _ourName;
        protected string _ourContacterName;
        protected string _ourTelCountryNo;
        protected string _ourTelNo;
        protected string _ourMobie;
        protected string _ourFaxCountryNo;
        protected string _ourFaxNo;
        protected string _ourEmail;
        protected string _bankAccount;
        protected string _openingBank;
        protected string _projectName;
        protected bool? _isQuickNew;
        /// <summary>
        /// Starts true, so OurIsMr, and the gender word in OurFormatContacterName, default to the
        /// localized Male text until set to false.
        /// </summary>
        protected bool _ourIsMr = true;
        protected decimal _enterAmount;

        #region 供应商单据

        private string _fkSupplierNo;

        /// <summary>
        /// 附件; the bill kinds that keep attachments override it with a notifying property.
        /// </summary>
        public virtual IList<AttachmentInfoOfBill> AttachmentInfos { get; set; }

        /// <summary>
        /// 供应商自定义编号
        /// </summary>
        public virtual string SupplierCustomNo { get; set; }

        /// <summary>
        /// 供应商代码
        /// </summary>   
        [JsonProperty("supplierCode")]
        public virtual string FK_SUPPLIER_NO
        {
            get { return _fkSupplierNo; }
            set
            {
                // Like the other notifying setters here, it stores the value as given and raises
                // the change even when the value is unchanged; no validation or trimming happens.
                _fkSupplierNo = value;
                NotifyOfPropertyChange(() => FK_SUPPLIER_NO);
            }
        }

        private CustomerInfo _customerInfo;

        /// <summary>
        /// 供应商信息
        /// </summary>    
        public SupplierInfo SupplierInfo
        {
            get { return _supplierInfo; }
            set
            {
                _supplierInfo = value;
                NotifyOfPropertyChange(() => SupplierInfo);
            }
        }



        /// <summary>
        /// 供应商名称
        /// </summary>     
        [JsonProperty("supplierName")]
        public string SupplierName
        {
            get { return _supplierName; }
            set
            {
                _supplierName = value;
                NotifyOfPropertyChange(() => SupplierName);
            }
        }

        /// <summary>
        /// 供应商联系人
        /// </summary>      
        [JsonProperty("supplierContacterName")]
        public string SupplierContacterName
        {
            get { return _supplierContacterName; }
            set
            {
                _supplierContacterName = value;
                NotifyOfPropertyChange(() => SupplierContacterName);
            }
        }

        /// <summary>
        /// 供应商电话号码
        /// </summary>   
        [JsonProperty("supplierMobile")]
        public virtual string SupplierTelNo
        {
            // The JSON key supplierMobile feeds this telephone property; SupplierMobie below has
            // no JSON mapping of its own here.
            get
            {
                return _supplierTelNo;
            }
            set
            {

                _supplierTelNo = value;
                NotifyOfPropertyChange(() => SupplierTelNo);
            }
        }

        /// <summary>
        /// 供应商手机
        /// </summary>
        public string SupplierMobie
        {
            get { return _supplierMobie; }
            set
            {
                _supplierMobie = value;
                NotifyOfPropertyChange(() => SupplierMobie);
            }
        }

        /// <summary>
        /// 供应商电话国家区号
        /// </summary>
        public string SupplierTelCountryNo
        {
            get { return _supplierTelCountryNo; }
            set
            {
                _supplierTelCountryNo = value;
                NotifyOfPropertyChange(() => SupplierTelCountryNo);
            }
        }

        /// <summary>
        /// 供应商传真国家区号
        /// </summary>
        public string SupplierFaxCountryNo
        {
            get { return _supplierFaxCountryNo; }
            set
            {
                _supplierFaxCountryNo = value;
                NotifyOfPropertyChange(() => SupplierFaxCountryNo);
            }
        }

        /// <summary>
        /// 供应商传真
        /// </summary>
        public string SupplierFaxNo
        {
            get { return _supplierFaxNo; }
            set
            {
                _supplierFaxNo = value;
                NotifyOfPropertyChange(() => SupplierFaxNo);
            }
        }

        /// <summary>
        /// 供应商邮箱
        /// </summary>
        public string SupplierEmail
        {
            get { return _supplierEmail; }
            set
            {
                _supplierEmail = value;
                NotifyOfPropertyChange(() => SupplierEmail);
            }
        }

        public virtual string BankAccount
        {
            get { return _bankAccount; }
            set
            {
                _bankAccount = value;
                NotifyOfPropertyChange(() => BankAccount);
            }
        }

  

        public virtual string OpeningBank
        {
            get { return _openingBank; }
            set
            {
                _openingBank = value;
                NotifyOfPropertyChange(() => OpeningBank);
            }
        }

        public CustomerInfo CustomerInfo
        {
            get { return _customerInfo; }
            set
            {
                _customerInfo = value;
                NotifyOfPropertyChange(() => CustomerInfo);
            }
        }

        #endregion 供应商单据

        #region 客户单据

        /// <summary>
        /// Protected while the other customer fields are private, so derived bills can read or
        /// write it directly, bypassing FK_CUSTOMER_NO's notification.
        /// </summary>
        protected string _fkCustomerNo;
        private string _customerName;
        private string _customerContacterName;
        private string _customerTelNo;

        /// <summary>
        /// 客户代码
        /// </summary>  
        [JsonProperty("customerNo")]
        public virtual string FK_CUSTOMER_NO
        {
            get { return _fkCustomerNo; }
            set
            {
                _fkCustomerNo = value;
                NotifyOfPropertyChange(() => FK_CUSTOMER_NO);
            }
        }

        /// <summary>
        /// 客户名称
        /// </summary>  
        [JsonProperty("customerName")]
        public string CustomerName
        {
            get { return _customerName; }
            set
            {
                _customerName = value;
                NotifyOfPropertyChange(() => CustomerName);
            }
        }

        /// <summary>
        /// 客户联系人
        /// </summary> 
        [JsonProperty("customerContacterName")]
        public string CustomerContacterName
        {
            get { return _customerContacterName; }
            set
            {
                _customerContacterName = value;
                NotifyOfPropertyChange(() => CustomerContacterName);
            }
        }

        /// <summary>
        /// 客户电话号码
        /// </summary>
        [JsonProperty("customerTelNo")]
        public string CustomerTelNo
        {
            get { return _customerTelNo; }
            set
            {
                _customerTelNo = value;
                NotifyOfPropertyChange(() => CustomerTelNo);
            }
        }

        #endregion 客户单据

        #region 我公司信息

        /// <summary>
        /// 我公司名称
        /// </summary>  
        [JsonProperty("ourName")]
        public virtual string OurName
        {
            get { return _ourName; }
            set
            {
                _ourName = value;
                NotifyOfPropertyChange(() => OurName);
            }
        }

        /// <summary>
        /// 我公司联系人
        /// </summary> 
        [JsonProperty("ourContacterName")]
        public virtual string OurContacterName
        {
            get { return _ourContacterName; }
            set
            {
                _ourContacterName = value;
                NotifyOfPropertyChange(() => OurContacterName);
            }
        }

        /// <summary>
        /// 我公司联系人性别
        /// </summary>
        public virtual bool OurIsMr
        {
            get { return _ourIsMr; }
            set
            {
                _ourIsMr = value;
                NotifyOfPropertyChange(() => OurIsMr);
            }
        }

        /// <summary>
        /// 拼接我公司联系人姓名
        /// </summary>
        public virtual string OurFormatContacterName
        {
            get
            {
                // Name, a space, then the localized gender word; e.g. contact "A" with OurIsMr
                // true gives "A " followed by what LanguageReader returns for Male. A null name
                // leaves only the space and the gender word, and the text is recomputed on every
                // read.
                return OurContacterName + (OurIsMr ? " " + LanguageReader.GetValue("Male") : " " + LanguageReader.GetValue("Female"));
            }
        }
        #endregion 我公司信息

        /// <summary>
        /// 我公司电话
        /// </summary> 
        [JsonProperty("ourTelNo")]
        public virtual string OurTelNo
        {
            get { return _ourTelNo; }
            set
            {
                _ourTelNo = value;
                NotifyOfPropertyChange(() => OurTelNo);
            }
        }

        /// <summary>
        /// 我公司电话国家区号
        /// </summary>
        public virtual string OurTelCountryNo
        {
            get { return _ourTelCountryNo; }
            set
            {
                _ourTelCountryNo = value;
                NotifyOfPropertyChange(() => OurTelCountryNo);
            }
        }

        /// <summary>
        /// 我公司手机
        /// </summary>
        public virtual string OurMobie
        {
            get { return _ourMobie; }
            set
            {
                _ourMobie = value;
                NotifyOfPropertyChange(() => OurMobie);
            }
        }

        /// <summary>
        /// 我公司传真国家区号
        /// </summary>
        public virtual string OurFaxCountryNo
        {
            get { return _ourFaxCountryNo; }
            set
            {
                _ourFaxCountryNo = value;
                NotifyOfPropertyChange(() => OurFaxCountryNo);
            }
        }

        /// <summary>
        /// 我公司传真
        /// </summary>
        public virtual string OurFaxNo
        {
            get { return _ourFaxNo; }
            set
            {
                _ourFaxNo = value;
                NotifyOfPropertyChange(() => OurFaxNo);
            }
        }

        /// <summary>
        /// 我公司邮箱
        /// </summary>
        public virtual string OurEmail
        {
            get { return _ourEmail; }
            set
            {
                _ourEmail = value;
                NotifyOfPropertyChange(() => OurEmail);
            }
        }

        /// <summary>
        /// 复制我公司信息；info为null时不变
        /// </summary>
        public virtual void Copy(OurInfo info)
        {
            if (info == null)
            {
                return;
            }
            // Each assignment goes through the property setter, so every copied field raises its
            // own change notification; bank, project and general contact fields are not touched.
            OurName = info.OurName;
            OurContacterName = info.OurContacterName;
            OurIsMr = info.OurIsMr;
            OurTelCountryNo = info.OurTelCountryNo;
            OurTelNo = info.OurTelNo;
            OurMobie = info.OurMobie;
            OurFaxCountryNo = info.OurFaxCountryNo;
            OurFaxNo = info.OurFaxNo;
            OurEmail = info.OurEmail;
        }
        /// <summary>
        /// 联系人姓名
        /// </summary>
        public virtual string ContacterName
        {
            get { return _contacterName; }
            set
            {
                _contacterName = value;
                NotifyOfPropertyChange(() => ContacterName);
            }
        }


        /// <summary>
        /// 手机号码
        /// </summary>
        public virtual string ContacterMobie
        {
            get { return _contacterMobie; }
            set
            {
                _contacterMobie = value;
                NotifyOfPropertyChange(() => ContacterMobie);
            }
        }

        /// <summary>
        /// Email
        /// </summary>
        public virtual string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                NotifyOfPropertyChange(() => Email);
            }
        }
      

        /// <summary>
        /// 座机国家号
        /// </summary>
        public virtual string TelNationalNo
        {
            get { return _telNationalNo; }
            set
            {
                _telNationalNo = value;
                NotifyOfPropertyChange(() => TelNationalNo);
            }
        }

        /// <summary>
        /// 座机地区号
        /// </summary>
        public virtual string TelCountryNo
        {
            get { return _telCountryNo; }
            set
            {
                _telCountryNo = value;
                NotifyOfPropertyChange(() => TelCountryNo);
            }
        }

        /// <summary>
        /// 座机号码
        /// </summary>
        public virtual string TelNo
        {
            get { return _telNo; }
            set
            {
                _telNo = value;
                NotifyOfPropertyChange(() => TelNo);
            }
        }

        /// <summary>
        /// 传真国家号
        /// </summary>
        public virtual string FaxNationalNo
        {
            get { return _faxNationalNo; }
            set
            {
                _faxNationalNo = value;
                NotifyOfPropertyChange(() => FaxNationalNo);
            }
        }

        /// <summary>
        /// 传真地区号
        /// </summary>
        public virtual string FaxCountryNo
        {
            get { return _faxCountryNo; }
            set
            {
                _faxCountryNo = value;
                NotifyOfPropertyChange(() => FaxCountryNo);
            }
        }

        /// <summary>
        /// 传真号码
        /// </summary>
        public virtual string FaxNo
        {
            get { return _faxNo; }
            set
            {
                _faxNo = value;
                NotifyOfPropertyChange(() => FaxNo);
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public virtual string Remarks
        {
            get { return _remarks; }
            set
            {
                _remarks = value;
                NotifyOfPropertyChange(() => Remarks);
            }
        }

        /// <summary>
        /// 经办人姓名
        /// </summary>
        public virtual string ResponsiblePerson
        {
            get { return _responsiblePerson; }
            set
            {
                _responsiblePerson = value;
                NotifyOfPropertyChange(() => ResponsiblePerson);
            }
        }

        /// <summary>
        /// 货品总金额
        /// </summary>
        [JsonProperty("aggregateAmount")]
        public virtual decimal AggregateAmount
        {
            get { return _aggregateAmount; }
            set
            {
                _aggregateAmount = value;
                NotifyOfPropertyChange(() => AggregateAmount);
            }
        }

        public decimal EnterAmount
        {
            get { return _enterAmount; }
            set
            {
                _enterAmount = value;
                NotifyOfPropertyChange(() => EnterAmount);
            }
        }

        public virtual bool? IsQuickNew
        {
            get { return _isQuickNew; }
            set
            {
                _isQuickNew = value;
                NotifyOfPropertyChange(() => IsQuickNew);
            }
        }
        /// <summary>
        /// A bill with a BillNo equals any other BillInfo that has the same BillNo, whatever its
        /// other fields; e.g. two instances with BillNo "X1" compare equal even if their amounts
        /// differ. Null and non-BillInfo objects are never equal. While this bill has no BillNo,
        /// the base class's Equals decides.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is BillInfo))
            {
                return false;
            }

            if (this.BillNo == null)
            {
                return base.Equals(obj);
            }

            return this.BillNo == ((BillInfo)obj).BillNo;
        }

        /// <summary>
        /// 项目名称
        /// </summary>
        [JsonProperty("projectName")]
        public virtual string ProjectName
        {
            get { return _projectName; }
            set
            {
                _projectName = value;
                NotifyOfPropertyChange(() => ProjectName);
            }
        }

        /// <summary>
        /// 源头单据名称
        /// </summary>
        public virtual string SourceBillName
        {
            // Virtual, so derived bills can override these to report a source bill; at this level
            // both are empty.
            get { return string.Empty; }
        }

        /// <summary>
        /// 源头单据编号
        /// </summary>
        public virtual string SourceBillNo
        {
            get { return string.Empty; }
        }
        private bool isRelativeInfoLoaded;
        public bool IsRelativeInfoLoaded
        {
            get { return isRelativeInfoLoaded; }
            set
            {
                isRelativeInfoLoaded = value;
                NotifyOfPropertyChange(() => IsRelativeInfoLoaded);
            }
        }

        /// <summary>
        /// 供应商双向绑定标识--表示供应商信息是否已绑定
        /// </summary>
        [JsonProperty("twoWayBindFlag")]
        public BindTwoWay SupplierTwoWayBindFlag { get; set; }

        /// <summary>
        /// 是否含有未绑定的商品
        /// </summary>
        [JsonProperty("hasUnbindProdFlag")]
        public bool IsHasProdUnAssociated { get; set; }


        private ApproveStatus _approveStatus;

        /// <summary>
        /// 审批状态
        /// </summary>
        [JsonProperty("approveStatus")]
        public ApproveStatus ApproveStatus
        {
            get { return _approveStatus; }
            set
            {
                _approveStatus = value;
                NotifyOfPropertyChange(() => ApproveStatus);
            }
        }

        private string _addedClient;

        /// <summary>
        /// 添加单据客户端
        /// </summary>
        [JsonProperty("addedClient")]
        public string AddedClient
        {
            get { return _addedClient; }
            set
            {
                _addedClient = value;
                // Raises the change for IsWebData, the flag derived from this value and
                // UpdatedClient, so views bound to that flag read it again.
                NotifyOfPropertyChange(() => IsWebData);
            }
        }

        private string _updatedClient;

        /// <summary>
        /// 修改单据客户端
        /// </summary>
        [JsonProperty("updatedClient")]
        public string UpdatedClient
        {
            get { return _updatedClient; }
            set
            {
                _updatedClient = value;

                NotifyOfPropertyChange(() => IsWebData);
            }
        }

        /// <summary>
        /// 是否为Web电脑端数据
        /// </summary>
        public bool IsWebData
        {
            get
            {
                // Case-insensitive match of either client marker against pc_web; e.g. AddedClient
                // "PC_WEB" with UpdatedClient null gives true, and both null gives false. The
                // emptiness checks keep ToLower from running on null.
                return (AddedClient.IsNotNullOrEmpty() && AddedClient.ToLower().Equals("pc_web")) ||
                    (UpdatedClient.IsNotNullOrEmpty() && UpdatedClient.ToLower().Equals("pc_web"));
            }
        }
    }

    /// <summary>
    /// 带货品信息的单据
    /// </summary>
    /// <typeparam name="T">单据明细的货品</typeparam>
    public abstract class BillInfoWithProd<T> : BillInfo where T : ProdInfoOfBill, new()
    {
        /// <summary>
        /// Starts empty rather than null, and the ProdNos getter also maps null to empty, so
        /// callers can use string methods on ProdNos without a null check.
        /// </summary>
        string _prodnos = string.Empty;



        private IList<T> _prodInfos;

        /// <summary>
        /// 单据明细；赋值时UIProdInfos随之重建
        /// </summary>
        public virtual IList<T> ProdInfos
        {
            get { return _prodInfos; }
            set
            {
                _prodInfos = value;
                NotifyOfPropertyChange(() => ProdInfos);
                // A null list stops here, leaving UIProdInfos as it was.
                if (_prodInfos == null)
                {
                    return;
                }
                // The ObservableCollection constructor copies the elements into its own list, so
                // adding or removing rows in UIProdInfos later does not change ProdInfos;
                // UIProdInfos has no notifying setter, so its change is raised by hand.
                UIProdInfos = new ObservableCollection<T>(_prodInfos);
                NotifyOfPropertyChange(() => UIProdInfos);
            }
        }
        /// <summary>
        /// 用于绑定界面的单据明细
        /// </summary>
        [JsonProperty("prodList")]
        public virtual ObservableCollection<T> UIProdInfos { get; set; }




        /// <summary>
        /// 计算金额
        /// </summary>
        public void CalcAggregateAmount()
        {
            // Totals Amount over UIProdInfos, not ProdInfos, and assigns it through the
            // AggregateAmount setter so the total notifies; e.g. rows of 10.5 and 4.5 give 15.0,
            // and no rows give 0. Throws if UIProdInfos is null, because Sum rejects a null
            // source.
            AggregateAmount = UIProdInfos.Sum(r => r.Amount);
        }

        /// <summary>
        /// 通过货品说明关键字查询到所用货品编码
        /// </summary>
        public string ProdNos
        {
            get { return _prodnos ?? string.Empty; }
            set
            {
                _prodnos = value;
                NotifyOfPropertyChange(() => ProdNos);
            }
        }

        /// <summary>
        /// 从界面上将货品代码空的记录删除,这些空记录是用于用户输入时增加新行用的
        /// </summary>
        public void RemoveNoInputtedProdInfos()
        {
            if (UIProdInfos == null)
            {
                return;
            }
            // The rows to drop are first copied into a list, because removing from UIProdInfos
            // while enumerating a Where query over it would throw.
            var toRemove = UIProdInfos.Where(r => r.IsInputted == false).ToList();
            foreach (T item in toRemove)
            {
                UIProdInfos.Remove(item);
            }
        }



        /// <summary>
        /// 将货品资料中的添加到UIProdInfos
        /// 由于货品上每个货品存在着编号,和本系统库存数量,而且单据保存的时不保存编号,这里需要用一个新增的类型T，
        /// 用于记录货品资料与单据中的差异，例如这里的InterchangeUserCode，InterchangeUserProductDisplayCode，InterchangeUserProductCode
        /// </summary>
        /// <param name="prodInfo">货品信息</param>
        public virtual void AddProdInfo(ProdInfo prodInfo)
        {
            if (prodInfo == null)
            {
                return;
            }
            // Appends the new code to the comma-joined ProdNos; e.g. "A1" plus B2 gives "A1,B2",
            // and an empty ProdNos takes the bare code, so no leading comma appears.
            if (!string.IsNullOrEmpty(this.ProdNos))
            {
                this.ProdNos += "," + prodInfo.UsingProdNo;
            }
            else
            {
                this.ProdNos = prodInfo.UsingProdNo;
            }
            // The new row is a fresh T with the product fields copied and Quantity and Remarks
            // cleared; UIProdInfos must already exist, otherwise this throws.
            UIProdInfos.Add(CopyFromProdInfo(prodInfo));

        }
        /// <summary>
        /// 在insertIndex处添加货品，-1为追加：先按各单据自己的AddProdInfo(ProdInfo)追加，再移到该位置
        /// </summary>
        public virtual void AddProdInfo(ProdInfo prodInfo, int insertIndex = -1)
        {
            // Count is taken before the add, so the move runs only if a row was actually appended;
            // a null product, or an override that adds nothing, leaves the list unchanged. The
            // one-argument call binds to AddProdInfo(ProdInfo), not back to this overload, because
            // C# prefers the candidate with no omitted optional argument.
            var count = UIProdInfos.Count;
            AddProdInfo(prodInfo);
            if (insertIndex != -1 && UIProdInfos.Count > count)
            {
                // Moves the appended last row to insertIndex; e.g. with 3 rows and insertIndex 1,
                // the new row lands at 1 and the old rows at 1 and 2 shift to 2 and 3. insertIndex
                // must lie between 0 and the new Count - 1, or Move throws.
                UIProdInfos.Move(UIProdInfos.Count - 1, insertIndex);
            }
        }

        /// <summary>
        /// 添加多个货品：按AddProdInfo(ProdInfo)逐个追加，null表示没有货品
        /// </summary>
        public virtual void AddProdInfos(IList<ProdInfo> prodInfos)
        {
            if (prodInfos == null)
            {
                return;
            }
            foreach (var prodInfo in prodInfos)
            {
                // Goes through the virtual single-item overload, so any override applies to each
                // item, and the base version skips null items.
                AddProdInfo(prodInfo);
            }
        }

        /// <summary>
        /// 全选添加货品：逐个追加，每追加一行就以新行和它的货品调用afterAdd
        /// </summary>
        public virtual void AddSelectAllProdInfos(IList<ProdInfo> prodInfos, Action<T, ProdInfo> afterAdd)
        {
            if (prodInfos == null)
            {
                return;
            }
            foreach (var prodInfo in prodInfos)
            {
                // The count check tells whether this product produced a row. Only then is the last
                // row, the one just appended, handed to afterAdd with its source product, and
                // afterAdd may be null.
                var count = UIProdInfos.Count;
                AddProdInfo(prodInfo);
                if (afterAdd != null && UIProdInfos.Count > count)
                {
                    afterAdd(UIProdInfos[UIProdInfos.Count - 1], prodInfo);
                }
            }
        }

        /// <summary>
        /// 添加单据明细货品
        /// </summary>
        /// <param name="currentProdInfo"></param>
        public virtual void AddProdInfo(T currentProdInfo)
        {
            // Adds the given row as it is, without copying fields or touching ProdNos, and does
            // nothing when UIProdInfos is null.
            if (UIProdInfos != null)
            {
                UIProdInfos.Add(currentProdInfo);
            }
        }

        /// <summary>
        /// 移除货品
        /// </summary>
        /// <param name="currentProdInfo"></param>
        public virtual void RemoveProdInfo(T currentProdInfo)
        {
            if (currentProdInfo == null)
            {
                return;
            }

            UIProdInfos.Remove(currentProdInfo);
            // Without a code there is nothing to strip from ProdNos; the check also keeps Replace
            // from receiving null, which it rejects.
            if (currentProdInfo.UsingProdNo == null)
            {
                return;
            }
            // Strips the code with its preceding comma first, then any bare occurrence; e.g.
            // "A1,B2,C3" minus B2 gives "A1,C3". Replace removes every match, not just the first.
            this.ProdNos = this.ProdNos.Replace("," + currentProdInfo.UsingProdNo, "");
            this.ProdNos = this.ProdNos.Replace(currentProdInfo.UsingProdNo, "");
        }

        /// <summary>
        /// 用选中的货品替换掉相应货品
        /// </summary>
        /// <param name="billProdInfo">被替换的货品</param>
        /// <param name="prodInfo">替换的货品</param>
        public virtual void ReplaceProdInfo(T billProdInfo, ProdInfo prodInfo)
        {
            if (billProdInfo == null || prodInfo == null)
            {
                return;
            }
            // Same product: only the product fields are refreshed, and the row keeps its Quantity
            // and Remarks. Different product: the static Copy(T, ProdInfo), not Copy(OurInfo),
            // overwrites the product fields and clears Quantity and Remarks.
            if (billProdInfo.UsingProdNo == prodInfo.UsingProdNo)
            {
                CopyMainInfo(billProdInfo, prodInfo);
                return;
            }
            Copy(billProdInfo, prodInfo);
        }

        /// <summary>
        /// 批量添加所有选中货品,注意不在此进行价格查询
        /// </summary>
        /// <param name="prodList"></param>
        public virtual void AddAllSelectedProdInfos(IList<ProdInfo> prodList, Action<ProdInfo> aftSelectAction)
        {
            // An empty list first gets one blank T row, built with the parameterless constructor,
            // before any selection is processed.
            if (UIProdInfos.Count == 0)
            {
                UIProdInfos.Add(new T());
            }
            foreach (ProdInfo selectedProdInfo in prodList)
            {
                // A product whose UsingProdNo is already present is skipped, and the others are
                // handed to aftSelectAction. The check runs per item against the current rows, so
                // rows the callback adds count for later items. prodList must be non-null, and so
                // must aftSelectAction whenever any product is new.
                bool isExist = UIProdInfos.Any(x => x.UsingProdNo == selectedProdInfo.UsingProdNo);
                if (!isExist)
                {
                    aftSelectAction(selectedProdInfo);
                }
            }
            // ProdNos is replaced, not extended, by the codes of the whole prodList; each code
            // gets a comma in front, so A1 and B2 give ",A1,B2".
            this.ProdNos = string.Empty;
            foreach (ProdInfo p in prodList)
            {
                this.ProdNos += "," + p.UsingProdNo;
            }
            // The last character is a comma only when the last code is empty or null; e.g. A1 then
            // null gives ",A1," trimmed to ",A1". An empty prodList leaves ProdNos empty, and the
            // check is skipped.
            if (ProdNos.IsNotNullOrEmpty() && ProdNos.Substring(this.ProdNos.Length - 1, 1) == ",")
            {
                this.ProdNos = this.ProdNos.Substring(0, this.ProdNos.Length - 1);
            }
        }

        /// <summary>
        /// 批量移除所有选中货品
        /// </summary>
        /// <param name="prodList"></param>
        public virtual void WithDrawAllSelectedProdInfos(IList<ProdInfo> prodList)
        {

            // Codes are collected first and the matching rows are snapshotted with ToList, so
            // removal does not disturb the enumeration; every row whose UsingProdNo is in the
            // selection goes, duplicates included.
            var selectedProdNos = prodList.Select(x => x.UsingProdNo).ToList();
            var waitForRemoveBillProdList = UIProdInfos.Where(x => selectedProdNos.Contains(x.UsingProdNo)).ToList();

            foreach (T removeIt in waitForRemoveBillProdList)
            {
                UIProdInfos.Remove(removeIt);
            }

            // If the withdrawal emptied the list, a blank T row is put back, so the list is not
            // left empty.
            if (UIProdInfos.Count == 0)
            {
                UIProdInfos.Add(new T());
            }

            // ProdNos is rebuilt from the withdrawn prodList in the same way as in
            // AddAllSelectedProdInfos, with the same comma in front of each code and the same
            // trailing-comma trim.
            this.ProdNos = string.Empty;
            foreach (ProdInfo p in prodList)
            {
                this.ProdNos += "," + p.UsingProdNo;
            }
            if (ProdNos.IsNotNullOrEmpty() && this.ProdNos.Substring(this.ProdNos.Length - 1, 1) == ",")
            {
                this.ProdNos = this.ProdNos.Substring(0, this.ProdNos.Length - 1);
            }
        }

        /// <summary>
        /// Builds a detached row through the new() constraint; it is not added to UIProdInfos here.
        /// </summary>
        public T CopyFromProdInfo(ProdInfo prodInfo)
        {
            T billProdInfo = new T();
            Copy(billProdInfo, prodInfo);
            return billProdInfo;
        }

        private static void Copy(T billProdInfo, ProdInfo prodInfo)
        {
            CopyMainInfo(billProdInfo, prodInfo);

            // Clearing Quantity and Remarks means a new or switched row never keeps the count or
            // note it held before.
            billProdInfo.Quantity = null;
            billProdInfo.Remarks = null;
        }
        private static void CopyMainInfo(T billProdInfo, ProdInfo prodInfo)
        {
            // Copies codes, name, description, unit, barcode, stock levels, brand and model.
            // Quantity, Remarks and Amount are not touched, which is what lets ReplaceProdInfo
            // keep them when the product stays the same.
            billProdInfo.InterchangeUserCode = prodInfo.InterchangeUserCode;
            billProdInfo.InterchangeUserProductDisplayCode = prodInfo.InterchangeUserProductDisplayCode;
            billProdInfo.InterchangeUserProductCode = prodInfo.InterchangeUserProductCode;
            billProdInfo.UsingProdNo = prodInfo.UsingProdNo;
            billProdInfo.ProdCustomNo = prodInfo.ProdCustomNo;
            billProdInfo.ProdNo = prodInfo.ProdNo;
            billProdInfo.ProdName = prodInfo.ProdName;

            billProdInfo.DescItem = prodInfo.DescItem;
            billProdInfo.Unit = prodInfo.Unit;
            billProdInfo.ProBarcode = prodInfo.ProBarcode;
            billProdInfo.NowQuantity = prodInfo.NowQuantity;
            billProdInfo.LowerQuantity = prodInfo.LowerQuantity;
            billProdInfo.UpperQuantity = prodInfo.UpperQuantity;
            billProdInfo.Brand = prodInfo.Brand;
            billProdInfo.ProduceModel = prodInfo.ProduceModel;
        }
    }
}
