/*
 * Describes a product record with StatusEntity as its base. Each setter writes its field and then
 * raises a change notification for the same property. CatCode is the one derived value: it has no
 * backing field and reads through CategoryInfo on every access.
 */
using System.Collections.Generic;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.Products
{
    /// <summary>
    /// 商品资料；Status 区分正常与回收站中的商品
    /// </summary>
    public class ProdInfo : StatusEntity
    {
        /// <summary>
        /// Unique system key used in queries. ProdCustomNo below is a separate display code, and
        /// nothing here ties the two together.
        /// </summary>
        private string _prodNo;
        private string _prodCustomNo;
        private string _prodName;
        private string _unit;
        private string _descItem;
        /// <summary>
        /// CatCode depends on this reference, but the setter notifies only CategoryInfo, so a
        /// listener bound to CatCode gets no notification from this setter.
        /// </summary>
        private ProdCategoryInfo _categoryInfo;
        /// <summary>
        /// Null means no reference price has been entered, which differs from an entered price of
        /// zero.
        /// </summary>
        private decimal? _referencePrice;
        /// <summary>
        /// Holds supplier numbers, not supplier objects. It is null until assigned, and changes
        /// made inside the list raise no notification.
        /// </summary>
        private IList<string> _supplierNos;
        /// <summary>
        /// A stored flag set from outside; this class does not compute it from any contract's
        /// dates.
        /// </summary>
        private bool _isContracted;
        private string _remarks;

        /// <summary>
        /// 商品唯一编码（用于系统查询）
        /// </summary>
        public virtual string ProdNo
        {
            get { return _prodNo; }
            set
            {
                _prodNo = value;
                NotifyOfPropertyChange(() => ProdNo);
            }
        }

        /// <summary>
        /// 商品展示编码（用于商品自动识别）
        /// </summary>
        public virtual string ProdCustomNo
        {
            get { return _prodCustomNo; }
            set
            {
                _prodCustomNo = value;
                NotifyOfPropertyChange(() => ProdCustomNo);
            }
        }

        /// <summary>
        /// 商品名称
        /// </summary>
        public virtual string ProdName
        {
            get { return _prodName; }
            set
            {
                _prodName = value;
                NotifyOfPropertyChange(() => ProdName);
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public virtual string Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                NotifyOfPropertyChange(() => Unit);
            }
        }

        /// <summary>
        /// 规格描述
        /// </summary>
        public virtual string DescItem
        {
            get { return _descItem; }
            set
            {
                _descItem = value;
                NotifyOfPropertyChange(() => DescItem);
            }
        }

        /// <summary>
        /// 商品分类
        /// </summary>
        public virtual ProdCategoryInfo CategoryInfo
        {
            get { return _categoryInfo; }
            set
            {
                _categoryInfo = value;
                NotifyOfPropertyChange(() => CategoryInfo);
            }
        }

        /// <summary>
        /// 分类代码：所属分类的 CatCode（只读，不存储）
        /// </summary>
        public virtual string CatCode
        {
            // Returns null instead of throwing when no category is assigned, so callers must allow
            // for a null code.
            get { return _categoryInfo == null ? null : _categoryInfo.CatCode; }
        }

        /// <summary>
        /// 参考价格
        /// </summary>
        public virtual decimal? ReferencePrice
        {
            get { return _referencePrice; }
            set
            {
                _referencePrice = value;
                NotifyOfPropertyChange(() => ReferencePrice);
            }
        }

        /// <summary>
        /// 供货供应商编号
        /// </summary>
        public virtual IList<string> SupplierNos
        {
            get { return _supplierNos; }
            set
            {
                _supplierNos = value;
                NotifyOfPropertyChange(() => SupplierNos);
            }
        }

        /// <summary>
        /// 是否有有效合同
        /// </summary>
        public virtual bool IsContracted
        {
            get { return _isContracted; }
            set
            {
                _isContracted = value;
                NotifyOfPropertyChange(() => IsContracted);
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
    }
}
