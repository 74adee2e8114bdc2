/*
 * Sorts products or suppliers into A, B and C groups by their share of purchase-order spending
 * over a date range, with Billtype "prod" choosing products and any other value choosing
 * suppliers. Compute checks that the three percentages add up to 100, then on a background task
 * ComputeData queries SQLite, ranks keys by amount and fills ArateList, BrateList and CrateList by
 * cumulative percentage. Back on the UI thread, a dialog then offers export or write-back, and
 * both read those three lists. HasError clears ErrorControlList and raises DoUpdateSource before
 * it checks that list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;

namespace Quabevo.View.Infrastructure.ViewModels.QuabevoTools
{
    /// <summary>
    /// ABCCategoryCalc.xaml 的交互逻辑
    /// </summary>
    public partial class ABCCategoryCalc:Window,INotifyPropertyChanged
    {

        #region 属性
       
        private DateTime _endDate;
        private DateTime _startDate;
        private int _dateType;

        private bool _isMonth;
        private bool _isQuarter;
        private bool _isYear;

        private bool _isComputing;
        /// <summary>
        /// The defaults 70, 20 and 10 add up to 100, so Compute accepts them without any change by
        /// the user.
        /// </summary>
        private decimal? _arate = 70;
        private decimal? _brate = 20;
        private decimal? _crate = 10;   


        /// <summary>
        /// The setter also raises CanCompute, because that property is derived from this one and
        /// would otherwise not refresh.
        /// </summary>
        public bool isComputing
        {
            get { return _isComputing; }
            set
            {
                _isComputing = value;
                OnPropertyChanged("isComputing");
                OnPropertyChanged("CanCompute");
            }
        }

        public bool CanCompute
        {
            get { return !isComputing; }
        }

        public bool IsMonth
        {
            get { return _isMonth; }
            set
            {
                _isMonth = value;
                OnPropertyChanged("IsMonth");
            }
        }
        public bool IsQuarter
        {
            get { return _isQuarter; }
            set
            {
                _isQuarter = value;
                OnPropertyChanged("IsQuarter");
            }
        }
        public bool IsYear
        {
            get { return _isYear; }
            set
            {
                _isYear = value;
                OnPropertyChanged("IsYear");
            }
        }

        private string _winTitle;
        public string WinTitle
        {
            get
            {
                // Any value other than "prod" gives the supplier title, including null before the
                // constructor sets Billtype.
                return Billtype != "prod" ? "供应商ABC分类计算器" : "物品ABC分类计算器";
            }
        }

        private string _billtype;
        public string Billtype
        {
            get { return _billtype; }
            set
            {
                _billtype = value;
                OnPropertyChanged("Billtype");
                // WinTitle has no setter, so it is raised here to make the title follow Billtype.
                OnPropertyChanged("WinTitle");
            }
        }

        
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = value;
                OnPropertyChanged("StartDate");
            }
        }
        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                OnPropertyChanged("EndDate");
            }
        }
        public decimal? Arate
        {
            get { return _arate; }
            set
            {
                _arate = value;
                OnPropertyChanged("Arate");
            }
        }
        public decimal? Brate
        {
            get { return _brate; }
            set
            {
                _brate = value;
                OnPropertyChanged("Brate");
            }
        }
        public decimal? Crate
        {
            get { return _crate; }
            set
            {
                _crate = value;
                OnPropertyChanged("Crate");
            }
        }
        

        /// <summary>
        /// Each successful ComputeData run replaces these lists, and the export and write-back
        /// methods read them. They stay null until the first run that finds a positive amount.
        /// </summary>
        public IList<string> ArateList { get; set; }
        public IList<string> BrateList { get; set; }
        public IList<string> CrateList { get; set; }
        public PopUpPanelControl MessagePopUpPanel { get; private set; }
       
        #endregion

       

        #region 构造函数
        public ABCCategoryCalc(string billtype)
        {
            ErrorControlList = new List<DependencyObject>();
            // ErrorControlList is created first so that HasError never meets a null list.
            // MessagePopUpPanel can only be taken after InitializeComponent has built the
            // MessagePopup element.
            InitializeComponent();

            // Opens on the year-to-date range, with the matching IsYear flag.
            ChangeDate(3);
            IsYear = true;

            MessagePopUpPanel = MessagePopup;

            Billtype = billtype;

            BehaviorLogAttribute.Write(Billtype == "prod" ? "物品ABC分类工具打开" : "供应商ABC分类工具打开");
           
        }
        #endregion

        #region 基础方法
        private bool ComputeData()
        {
            var queryBuilder = new StringBuilder();
            if (Billtype == "prod")
            {
                queryBuilder.AppendLine("");
                // SQLite's total() returns a floating value and gives 0.0 rather than NULL for a
                // group with no numbers.
                queryBuilder.AppendLine("select a.ProdNo infokey,total(a.Amount) AggregateAmount from ");
                queryBuilder.AppendLine("(");
	            queryBuilder.AppendLine("	select a.ProdNo,a.Amount from BILL_PROD_INFO  a");
                queryBuilder.AppendLine("	inner join BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo");
                // This condition joins the inner join's ON clause, so only orders in the range
                // count. The "< date(end, '+1 day')" bound takes in the whole end day, even when
                // PurchaseOrderDate carries a time.
                queryBuilder.AppendLine(string.Format("and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
                queryBuilder.AppendLine("	where a.PROD_TYPE='ProdInfoOfPurchaseOrder' and a.IsDeleted=0");

                queryBuilder.AppendLine("	union ALL");
                // Products with Status -1 are unioned in with amount 0, so they appear in the
                // result even without any orders in the range.
                queryBuilder.AppendLine("	select ProdNo,0 from PROD_INFO where   IsDeleted=0 and Status=-1 ");
                queryBuilder.AppendLine(") a");
                queryBuilder.AppendLine("group by a.ProdNo");
            }
            else
            {
                queryBuilder.AppendLine("select a.SupplierName infokey,total(AggregateAmount) AggregateAmount from ");
                queryBuilder.AppendLine("(");
                queryBuilder.AppendLine("select a.SupplierName ,a.AggregateAmount   from BILL_PURCHASE_ORDER a");
                queryBuilder.AppendLine(string.Format("where a.PurchaseOrderDate>=date('{0}') and a.PurchaseOrderDate<date('{1}','+1 day') and a.isDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
                queryBuilder.AppendLine("union ALL");
                // As with products, suppliers with Status -1 join with amount 0 so they are still
                // ranked. Null names are left out here.
                queryBuilder.AppendLine("select SupplierName, 0 from supplier_info");
                queryBuilder.AppendLine("where IsDeleted=0 and Status=-1 and SupplierName is not null ");
                
                queryBuilder.AppendLine(") a");
                queryBuilder.AppendLine("group by a.SupplierName "); 
            }

            DataTable dt = GetData(queryBuilder.ToString());
            IList<KeyValuePair<string, decimal>> datas = new List<KeyValuePair<string, decimal>>();
            // A null table, from GetData, leaves datas empty, and the warning below then fires.
            // Amounts are rounded to 2 places away from zero, so 12.345 becomes 12.35.
            if (dt != null)
               datas =dt.Rows.Cast<DataRow>().Select(datarow=>new KeyValuePair<string, decimal>(
                   datarow["infokey"].ToString(), 
                   Math.Round(datarow["AggregateAmount"].SafelyConvertTo<decimal>(), 2, MidpointRounding.AwayFromZero)
                   )).ToList();

            // If this returns, the three lists keep their values from any earlier run, because
            // they are only replaced further down.
            if (!datas.Any(x => x.Value > 0))
            {
                UIThread.Invoke(()=>MessageDialogView.ShowWarning(Owner, "您还未录入采购订单，无法进行ABC分类计算，请先录入采购订单!"));
                return false;
            }
            var res = new Dictionary<string, decimal>();
            decimal sum = 0;
            decimal total = datas.Sum(x => x.Value);
            if (total != 0)
            {
                // The values are sorted from largest to smallest and a running cumulative
                // percentage is stored per key. For amounts 50, 30 and 20 the total is 100, which
                // gives 50, 80 and 100. Zero-amount keys sort last, so they reach 100.
                foreach (KeyValuePair<string, decimal> data in datas.OrderByDescending(x => x.Value).ToList())
                {
                    sum += data.Value;
                    res.Add(data.Key, sum/total*100);
                }
            }
          
            
            ArateList = new List<string>();
            BrateList = new List<string>();
            CrateList = new List<string>();
            if (res.Any())
            {
              
               
                // A key goes to A while its cumulative share is at most Arate. With the defaults,
                // 50 is in A. A key whose share first goes past 70 falls to B, even if most of its
                // own amount lies below 70.
                foreach (var x in res.Where(x => x.Value <= (Arate ?? 0) && x.Value >= 0).ToList())
                {
                    ArateList.Add(x.Key);
                }

                // B takes the keys above Arate and up to Arate+Brate. With the defaults, 80 falls
                // in (70, 90].
                foreach (var x in res.Where(x => x.Value > (Arate ?? 0) && x.Value <= ((Brate ?? 0) + (Arate ?? 0))).ToList())
                {
                    BrateList.Add(x.Key);
                }

                // C takes everything above Arate+Brate. With the defaults, 100 is in C, along with
                // every zero-amount key unless Arate+Brate is 100.
                foreach (var x in res.Where(x => x.Value > ((Brate ?? 0) + (Arate ?? 0)) && x.Value <= 100).ToList())
                {
                    CrateList.Add(x.Key);
                }
            }

            return true;
        }

        public void Compute()
        {
            // If any rate is null, the sum is null. A lifted null != 100 is true, so the first
            // test already shows the warning in that case.
            if ((Arate + Brate + Crate) != 100 || (Arate + Brate + Crate) == null)
            {
                MessageDialogView.ShowWarning(Owner, "3个列表加起来之和应为100%!");
                return;
            }
         
            BehaviorLogAttribute.Write(Billtype == "prod" ? "物品ABC分类工具计算" : "供应商ABC分类工具计算");

            // The query runs off the UI thread. isComputing is set through UIThread so that
            // CanCompute turns false during the run and true again on both exits.
            WpfTask.FactoryStartNew(() =>
            {
                UIThread.Invoke(()=>isComputing = true);

                // When ComputeData returns false it has already shown its warning, so only the
                // flag is reset here.
                if (!ComputeData())
                {
                    UIThread.Invoke(() => isComputing = false);
                    return;
                }
                UIThread.Invoke(() =>
                {
                    isComputing = false;
                    var result = MessageDialogView.ShowDialogEx(Owner, "已完成计算！" + Environment.NewLine + "您可下载表格后查看结果，若需把结果更新到软件点击同步按钮即可。",
                        MessageDialogButton.OK, MessageDialogImage.None, "下载查看", "同步", null, CloseWindowCommand.Cancel);

                    // OK is the "下载查看" button (export) and Custom1 is "同步" (write back). Any
                    // other result does nothing.
                    if (result == MessageDialogResultEx.OK)
                    {
                        // Export starts its own background task, so the dialog callback returns at
                        // once.
                        if (Billtype == "prod")
                            ProdExport();
                        else
                            SupExport();
                    }

                    if (result == MessageDialogResultEx.Custom1)
                    {
                        // Write-back runs right here, inside the UI-thread callback, and the
                        // success popup only shows after every Save call has returned.
                        if (Billtype == "prod")
                            ProdSaveDb();
                        else
                            SupSaveDb();
                        MessagePopUpPanel.Show("已成功同步！");
                    }

                });
            });
        }

        private void SupExport()
        {
            BehaviorLogAttribute.Write("供应商ABC分类下载查看");
            WpfTask.FactoryStartNew(() =>
            {
                // Up to 1000 suppliers are loaded with these arguments. Category labels are set
                // only on these in-memory objects, not saved.
                IEnumerable<SupplierInfo> infos = ClassFactory.GetInstance<ISupplierInfoService>().GetSupplierInfosList(false, 0, 1000);
                foreach (SupplierInfo supplierInfo in infos)
                {
                    supplierInfo.InitGroupInfo();
                }

                var exporter = ClassFactory.GetInstance<INormalSupplierListManagerViewModel>();
                // Each name is matched to the first supplier with that SupplierName. Names that
                // have no match in the loaded list are skipped.
                foreach (string Arateinfo in ArateList)
                {
                    var info = infos.FirstOrDefault(x => x.SupplierName == Arateinfo);
                    if (info != null)
                        info.ABCCategory = "A";
                }
                foreach (string Brateinfo in BrateList)
                {
                    var info = infos.FirstOrDefault(x => x.SupplierName == Brateinfo);
                    if (info != null)
                        info.ABCCategory = "B";
                }
                foreach (string Crateinfo in CrateList)
                {
                    var info = infos.FirstOrDefault(x => x.SupplierName == Crateinfo);
                    if (info != null)
                        info.ABCCategory = "C";
                }
                exporter.ExportSuppliers = infos.ToList();
                exporter.TypeName = "abc";
                // Export runs on the UI thread. ExportSuppliers is cleared afterwards so that the
                // exporter does not keep this list.
                UIThread.Invoke(()=> exporter.Export());
                exporter.ExportSuppliers = null;
            });
        }

        private void ProdExport()
        {
            BehaviorLogAttribute.Write("物品ABC分类下载查看");
            WpfTask.FactoryStartNew(() =>
            {
                // Like SupExport, but it matches on ProdNo and loads through GetViewList. No
                // InitGroupInfo step runs for products.
                IEnumerable<ProdInfo> infos = ClassFactory.GetInstance<IProdInfoService>().GetViewList(false, 0, 1000);

                var exporter = ClassFactory.GetInstance<INormalProductListManagerViewModel>();

                foreach (string Arateinfo in ArateList)
                {
                    ProdInfo info = infos.FirstOrDefault(x => x.ProdNo == Arateinfo);
                    if (info != null)
                        info.ABCCategory = "A";
                }
                foreach (string Brateinfo in BrateList)
                {
                    ProdInfo info = infos.FirstOrDefault(x => x.ProdNo == Brateinfo);
                    if (info != null)
                        info.ABCCategory = "B";
                }
                foreach (string Crateinfo in CrateList)
                {
                    ProdInfo info = infos.FirstOrDefault(x => x.ProdNo == Crateinfo);
                    if (info != null)
                        info.ABCCategory = "C";
                }
                exporter.ExportProds = infos.ToList();
                exporter.TypeName = "abc";
                // ExportProds is cleared after the export, in the same way as in SupExport.
                UIThread.Invoke(() => exporter.Export()); 
                exporter.ExportProds = null;
            });
        }

        private void SupSaveDb()
        {
            BehaviorLogAttribute.Write("供应商ABC分类立即更新");
            var repository = ClassFactory.GetInstance<ISupplierInfoService>();

            // Unlike export, this uses ListDataFactory's full supplier list and saves each matched
            // entity one at a time. NotifyAll at the end refreshes the supplier list view model.
            List<SupplierInfo> infos = ListDataFactory.GetInstance().UILoadSupplierInfos(LoadType.All);
            foreach (var Arateinfo in ArateList.Select(x => infos.FirstOrDefault(y => y.SupplierName == x)).Where(x => x != null))
            {
                Arateinfo.ABCCategory = "A";
                repository.Save(Arateinfo);
            }
            foreach (var Brateinfo in BrateList.Select(x => infos.FirstOrDefault(y => y.SupplierName == x)).Where(x => x != null))
            {
                Brateinfo.ABCCategory = "B";
                repository.Save(Brateinfo);
            }
            foreach (var Crateinfo in CrateList.Select(x => infos.FirstOrDefault(y => y.SupplierName == x)).Where(x => x != null))
            {
                Crateinfo.ABCCategory = "C";
                repository.Save(Crateinfo);
            }
            ClassFactory.GetInstance<INormalSupplierListManagerViewModel>().NotifyAll();
        }
        private void ProdSaveDb()
        {
            BehaviorLogAttribute.Write("物品ABC分类立即更新");
            var repository = ClassFactory.GetInstance<IProdInfoService>();

            // Same flow as SupSaveDb, keyed on ProdNo. Every matched product is saved with its new
            // category, and then the product list view model is notified.
            List<ProdInfo> infos = ListDataFactory.GetInstance().UILoadpros(LoadType.All);
            foreach (var Arateinfo in ArateList.Select(x => infos.FirstOrDefault(y => y.ProdNo == x)).Where(x => x != null))
            {
                Arateinfo.ABCCategory = "A";
                repository.Save(Arateinfo);
            }
            foreach (var Brateinfo in BrateList.Select(x => infos.FirstOrDefault(y => y.ProdNo == x)).Where(x => x != null))
            {
                Brateinfo.ABCCategory = "B";
                repository.Save(Brateinfo);
            }
            foreach (var Crateinfo in CrateList.Select(x => infos.FirstOrDefault(y => y.ProdNo == x)).Where(x => x != null))
            {
                Crateinfo.ABCCategory = "C";
                repository.Save(Crateinfo);
            }
            ClassFactory.GetInstance<INormalProductListManagerViewModel>().NotifyAll();
        }

        /// <summary>
        /// Returns null for an empty query or a result with no tables. Otherwise it returns the
        /// first table.
        /// </summary>
        private DataTable GetData(string sql)
        {
            if (!sql.IsNotNullOrEmpty())
            {
                return null;
            }
            DataSet ds = SqliteHelper.Query(sql);
            if (ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }

        /// <summary>
        /// 1 means the current month, 2 the current quarter and 3 the current year, each running up
        /// to today. Any other value leaves both dates unchanged.
        /// </summary>
        public void ChangeDate(byte type)
        {
            switch (type)
            {
                case 1:
                    // The month start is the 1st of the current month at midnight, while EndDate
                    // is today's date.
                    StartDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    EndDate = DateTime.Today;
                    break;
                case 2:
                    // Start of the quarter: AddDays(1-Day) moves to the 1st, then in May,
                    // (5-1)%3 = 1 steps back to April. StartDate keeps the current time of day,
                    // but the query only uses its date.
                    StartDate = DateTime.Now.AddDays(1 - DateTime.Now.Day).AddMonths(-((DateTime.Now.Month - 1) % 3));
                    EndDate = DateTime.Today;
                    break;
                case 3:
                    StartDate = new DateTime(DateTime.Now.Year, 1, 1);
                    EndDate = DateTime.Today;
                    break;
            }
        }
        #endregion
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so that a subscriber leaving between the
            // null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        #region IValidate
        /// <summary>
        /// Marks the routed event handled whenever HasError finds errors, which stops further
        /// routing.
        /// </summary>
        public virtual void Validate(RoutedEventArgs e)
        {
            e.Handled = HasError;
        }

        public bool IsEnableValidate { get; set; }

        public bool DoUpdateSource { get; set; }

        public List<DependencyObject> ErrorControlList { get; set; }

        /// <summary>
        /// The first call turns validation on. Each call clears the list and raises DoUpdateSource.
        /// PropertyChanged handlers run synchronously, so any controls they add to ErrorControlList
        /// are already counted by the check that follows.
        /// </summary>
        public bool HasError
        {
            get
            {
                if (!IsEnableValidate)
                {
                    IsEnableValidate = true;
                    OnPropertyChanged("IsEnableValidate");
                }
                ErrorControlList.Clear();
                DoUpdateSource = true;
                OnPropertyChanged("DoUpdateSource");

                if (ErrorControlList.Any())
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

    }
}
