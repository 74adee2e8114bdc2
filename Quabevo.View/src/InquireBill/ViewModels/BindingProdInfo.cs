/*
 * Binds one product row to the view. It holds single values for the product's name, count, index,
 * unit and checked state, plus lists of strings for quantity, unit, price, amount, description,
 * remarks, delivery days and price expiry. Every property except ProdNo raises PropertyChanged
 * with its own name when assigned, and it does so even if the value is unchanged. A list property
 * notifies only when a new list is assigned. Adding to, removing from or editing an existing list
 * raises nothing here, so a bound view may keep showing the old contents.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Quabevo.View.InquireBill.ViewModels
{
    public class BindingProdInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Nothing in this class keeps these lists the same length or aligned by position. Code
        /// that reads them together by index must keep them in step itself.
        /// </summary>
        private IList<string> _quantity;
        private IList<string> _unit;
        private IList<string> _unitPrice;
        /// <summary>
        /// The price backup holds decimals and the flags hold bools, while UnitPrice holds strings.
        /// This class never converts between UnitPrice and UnitPriceBack.
        /// </summary>
        private IList<decimal> _unitPriceBack;
        private IList<bool> _unitPriceFlag;
        private IList<string> _amount;
        private IList<string> _itemDesc;
        private IList<string> _remarks;
        private IList<string> _deliveryDays;
        private IList<string> _priceExpiryDate;
        /// <summary>
        /// ProdNo is an auto-property with no notification, so a bound view is not told when it
        /// changes.
        /// </summary>
        public string ProdNo { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        private string _prodName;
        /// <summary>
        /// Count and Index are kept as strings, so parsing or validating any number in them is left
        /// to the code that sets or reads them.
        /// </summary>
        private string _count;
        private string _index;
        private string _prodUnit;
        private bool _isChecked;
        public string ProdName {
            get {
                return _prodName;
            }
            set {
                _prodName = value;
                OnPropertyChanged("ProdName");
            }
        }


        public string Count {
            get {
                return _count;
            }
            set {
                _count = value;
                OnPropertyChanged("Count");
            }
        }


        /// <summary>
        /// 序号
        /// </summary>
        public string Index {
            get {
                return _index;
            }
            set {
                _index = value;
                OnPropertyChanged("Index");
            }
        }


        /// <summary>
        /// 商品单位
        /// </summary>
        public string ProdUnit {
            get {
                return _prodUnit;
            }
            set {
                _prodUnit = value;
                OnPropertyChanged("ProdUnit");
            }
        }

        /// <summary>
        /// 是否选择商品
        /// </summary>
        public bool IsChecked {
            get {
                return _isChecked;
            }
            set {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }


        /// <summary>
        /// 数量
        /// </summary>
        public IList<string> Quantity {
            get {
                return _quantity;
            }
            // Assigning a whole list is the only way to trigger a notification here. The same
            // holds for every list property below, so callers that change items should assign a
            // fresh list.
            set {
                _quantity = value;
                OnPropertyChanged("Quantity");
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public IList<string> Unit {
            get {
                return _unit;
            }
            set {
                _unit = value;
                OnPropertyChanged("Unit");
            }
        }

        /// <summary>
        /// 型号
        /// </summary>
        public IList<string> Remarks {
            get {
                return _remarks;
            }
            set {
                _remarks = value;
                OnPropertyChanged("Remarks");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public IList<string> ItemDesc {
            get {
                return _itemDesc;
            }
            set {
                _itemDesc = value;
                OnPropertyChanged("ItemDesc");
            }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public IList<string> Amount {
            get {
                return _amount;
            }
            set {
                _amount = value;
                OnPropertyChanged("Amount");
            }
        }


        /// <summary>
        /// 单价
        /// </summary>
        public IList<string> UnitPrice {
            get {
                return _unitPrice;
            }
            set {
                _unitPrice = value;
                OnPropertyChanged("UnitPrice");
            }
        }
        /// <summary>
        /// 单价备份
        /// </summary>
        public IList<decimal> UnitPriceBack {
            get {
                return _unitPriceBack;
            }
            set {
                _unitPriceBack = value;
                OnPropertyChanged("UnitPriceBack");
            }
        }
        /// <summary>
        /// 单价标记
        /// </summary>
        public IList<bool> UnitPriceFlag {
            get {
                return _unitPriceFlag;
            }
            set {
                _unitPriceFlag = value;
                OnPropertyChanged("UnitPriceFlag");
            }
        }

        /// <summary>
        /// 报价有效期
        /// </summary>
        public IList<string> PriceExpiryDate {
            get {
                return _priceExpiryDate;
            }
            set {
                _priceExpiryDate = value;
                OnPropertyChanged("PriceExpiryDate");
            }
        }

        /// <summary>
        /// 交货天数
        /// </summary>
        public IList<string> DeliveryDays {
            get {
                return _deliveryDays;
            }
            set {
                _deliveryDays = value;
                OnPropertyChanged("DeliveryDays");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local before the null check, so a subscriber removed
            // between the check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));

        }
    }
}
