/*
 * Holds one product row for binding: scalar fields describe the inquired item, and a group of
 * IList properties holds quote values as lists, with decimal and bool lists alongside the string
 * ones. Every setter with a backing field stores the value and raises PropertyChanged with its own
 * name, so bound views refresh when a property is assigned. Adding, removing or editing elements
 * inside one of the lists raises nothing, because notification happens only in the setters. A view
 * sees such changes only after the whole list is reassigned. ProdNo is an auto-property and raises
 * no notification at all.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Quabevo.Module.InquireBill.ViewModels
{
    /// <summary>
    /// 绑定产品信息
    /// </summary>
    public class BindingProdInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// The quote fields are kept as lists rather than single values. Nothing in this class
        /// keeps their lengths equal, so code that reads several of them by the same index must
        /// check each list's count.
        /// </summary>
        private IList<string> _quantity;
        private IList<string> _unit;
        private IList<string> _unitPrice;
        /// <summary>
        /// Unlike the string lists beside it, this list holds decimal values, so it carries numbers
        /// rather than display text.
        /// </summary>
        private IList<decimal> _unitPriceBack;
        /// <summary>
        /// Elements are non-nullable bool, so the null case described on the property can only mean
        /// that the list itself is null.
        /// </summary>
        private IList<bool> _unitPriceFlag;
        private IList<string> _amount;
        private IList<string> _itemDesc;
        private IList<string> _remarks;
        /// <summary>
        /// 交付日期
        /// </summary> 
        private IList<string> _deliveryDays;
        /// <summary>
        /// 报价有限期
        /// </summary>
        private IList<string> _priceExpiryDate;
        private string _prodName;
        /// <summary>
        /// Count and Index are stored as strings, so no numeric range is enforced and any text,
        /// including empty or null, is accepted.
        /// </summary>
        private string _count;
        private string _index;
        private string _prodUnit;
        /// <summary>
        /// Selection state of the row; it raises change notification through IsChecked like the
        /// other scalar fields.
        /// </summary>
        private bool _isChecked;
        /// <summary>
        /// 产品编号
        /// </summary>
        public string ProdNo { get; set; }
        /// <summary>
        /// 产品名称
        /// </summary>  
        public string ProdName { get { return _prodName; } set { _prodName = value; OnPropertyChanged("ProdName"); } }
        /// <summary>
        /// 询价数量
        /// </summary>  
        public string Count { get { return _count; } set { _count = value; OnPropertyChanged("Count"); } }
        /// <summary>
        /// 序号
        /// </summary>  
        public string Index { get { return _index; } set { _index = value; OnPropertyChanged("Index"); } }
        /// <summary>
        /// 单位
        /// </summary>  
        public string ProdUnit { get { return _prodUnit; } set { _prodUnit = value; OnPropertyChanged("ProdUnit"); } }
        /// <summary>
        /// 是否选中
        /// </summary> 
        public bool IsChecked { get { return _isChecked; } set { _isChecked = value; OnPropertyChanged("IsChecked"); } }
        /// <summary>
        /// 报价数量
        /// </summary> 
        public IList<string> Quantity { get { return _quantity; } set { _quantity = value; OnPropertyChanged("Quantity"); } }
        /// <summary>
        /// 报价单位
        /// </summary> 
        public IList<string> Unit { get { return _unit; } set { _unit = value; OnPropertyChanged("Unit"); } }
        /// <summary>
        /// 交货条件/备注
        /// </summary>
        public IList<string> Remarks { get { return _remarks; } set { _remarks = value; OnPropertyChanged("Remarks"); } }
        /// <summary>
        /// 明细/备注
        /// </summary>
        public IList<string> ItemDesc { get { return _itemDesc; } set { _itemDesc = value; OnPropertyChanged("ItemDesc"); } }
        /// <summary>
        /// 小计
        /// </summary>
        public IList<string> Amount { get { return _amount; } set { _amount = value; OnPropertyChanged("Amount"); } }
        /// <summary>
        /// 单价
        /// </summary>
        public IList<string> UnitPrice { get { return _unitPrice; } set { _unitPrice = value; OnPropertyChanged("UnitPrice"); } }
        /// <summary>
        /// 备用
        /// </summary>
        public IList<decimal> UnitPriceBack { get { return _unitPriceBack; } set { _unitPriceBack = value; OnPropertyChanged("UnitPriceBack"); } }
        /// <summary>
        /// 价格标识，为null或为false表示就是不含税，为true表示是含税
        /// </summary>
        public IList<bool> UnitPriceFlag { get { return _unitPriceFlag; } set { _unitPriceFlag = value; OnPropertyChanged("UnitPriceFlag"); } }
        /// <summary>
        /// 价格有效期
        /// </summary>
        public IList<string> PriceExpiryDate { get { return _priceExpiryDate; } set { _priceExpiryDate = value; OnPropertyChanged("PriceExpiryDate"); } }
        /// <summary>
        /// 交付日期
        /// </summary>
        public IList<string> DeliveryDays { get { return _deliveryDays; } set { _deliveryDays = value; OnPropertyChanged("DeliveryDays"); } }


        #region null
        /// <summary>
        /// 监听属性值改变。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 当属性值发生改变时，引发此事件。
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Reading the event into a local first avoids invoking a delegate that another thread
            // unsubscribed after the null check.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
