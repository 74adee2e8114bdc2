/*
 * Two bindable view-model classes whose setters store a value and then raise PropertyChanged with
 * the property's name, so that bound views can refresh. BindingHeader holds a name, a numeric
 * index and an existence flag. BindingProdInfo holds single values for one product, such as name,
 * count, unit and a checked flag, plus several lists of values. No setter compares the new value
 * with the old one, so assigning an equal value still raises the event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quabevo.View.InquiryAndQuotation.ViewModels
{
    public class BindingHeader : INotifyPropertyChanged
    {
        private string _name;
        private long _index;
        private bool isExist;

        public string Name
        {
            get { return _name; }
            // Each setter raises the event after the field is stored, so handlers read the new
            // value; the string passed must match the property name exactly, or bound views will
            // not update.
            set { _name = value; OnPropertyChanged("Name"); }
        }

        public long Index
        {
            get { return _index; }
            set { _index = value; OnPropertyChanged("Index"); }
        }

        public bool IsExist
        {
            get { return isExist; }
            set { isExist = value; OnPropertyChanged("IsExist"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised, so setters can run
            // before any view binds.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class BindingProdInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// These list fields are swapped as whole lists; PropertyChanged fires only when a new list
        /// is assigned through the property, not when elements of the current list are added,
        /// removed or changed.
        /// </summary>
        private IList<string> _quantity;
        private IList<string> _unit;
        private IList<string> _unitPrice;
        /// <summary>
        /// Unlike the string lists around it, this list holds decimal values, and the next holds
        /// bool values, so numbers and flags can be stored without parsing text.
        /// </summary>
        private IList<decimal> _unitPriceBack;
        private IList<bool> _unitPriceFlag;
        private IList<string> _amount;
        private IList<string> _itemDesc;
        private IList<string> _remarks;
        private IList<string> _deliveryDays;
        private IList<string> _priceExpiryDate;
        private IList<string> _shipDate;
        private string _prodName;
        private string _count;
        /// <summary>
        /// Index is a string here, whereas BindingHeader.Index is a long.
        /// </summary>
        private string _index;
        private string _prodUnit;
        private bool _isChecked;
        private string _descItem;

        /// <summary>
        /// ProdNo is an auto-property that raises no event, so bound views will not see it change
        /// after they first read it.
        /// </summary>
        public string ProdNo { get; set; }
        public string ProdName
        {
            get { return _prodName; }
            set { _prodName = value; OnPropertyChanged("ProdName"); }
        }

        public string Count
        {
            get { return _count; }
            set { _count = value; OnPropertyChanged("Count"); }
        }

        public string Index
        {
            get { return _index; }
            set { _index = value; OnPropertyChanged("Index"); }
        }

        public string ProdUnit
        {
            get { return _prodUnit; }
            set { _prodUnit = value; OnPropertyChanged("ProdUnit"); }
        }

        /// <summary>
        /// DescItem is virtual; an override that skips OnPropertyChanged stops views bound to
        /// DescItem from updating.
        /// </summary>
        public virtual string DescItem
        {
            get { return _descItem; }
            set { _descItem = value; OnPropertyChanged("DescItem"); }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; OnPropertyChanged("IsChecked"); }
        }
        public IList<string> Quantity
        {
            get { return _quantity; }
            set { _quantity = value; OnPropertyChanged("Quantity"); }
        }

        public IList<string> Unit
        {
            get { return _unit; }
            set { _unit = value; OnPropertyChanged("Unit"); }
        }

        public IList<string> Remarks
        {
            get { return _remarks; }
            set { _remarks = value; OnPropertyChanged("Remarks"); }
        }

        public IList<string> Amount
        {
            get { return _amount; }
            set { _amount = value; OnPropertyChanged("Amount"); }
        }

        public IList<string> UnitPrice
        {
            get { return _unitPrice; }
            set { _unitPrice = value; OnPropertyChanged("UnitPrice"); }
        }

        public IList<decimal> UnitPriceBack
        {
            get { return _unitPriceBack; }
            set { _unitPriceBack = value; OnPropertyChanged("UnitPriceBack"); }
        }

        public IList<bool> UnitPriceFlag
        {
            get { return _unitPriceFlag; }
            set { _unitPriceFlag = value; OnPropertyChanged("UnitPriceFlag"); }
        }

        public IList<string> PriceExpiryDate
        {
            get { return _priceExpiryDate; }
            set { _priceExpiryDate = value; OnPropertyChanged("PriceExpiryDate"); }
        }
        public IList<string> ShipDate
        {
            get { return _shipDate; }
            set { _shipDate = value; OnPropertyChanged("ShipDate"); }
        }

        public IList<string> DeliveryDays
        {
            get { return _deliveryDays; }
            set { _deliveryDays = value; OnPropertyChanged("DeliveryDays"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a subclass can extend notification; an override that does not call this base
        /// method raises no event for any property.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
