/*
 * Product category entity. The code, name and level setters raise property-change notifications
 * through NotifyEntity, but the parent-category reference does not. CategoryFullName simply echoes
 * CategoryName, and New builds a blank instance.
 */
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.Products
{
    /// <summary>
    /// 商品分类
    /// </summary>
    public class ProdCategoryInfo : NotifyEntity
    {
        private string _catCode;
        private string _categoryName;
        private int _level;

        /// <summary>
        /// 分类代码
        /// </summary>
        public virtual string CatCode
        {
            get { return _catCode; }
            set
            {
                _catCode = value;
                // The notification comes after the field is written, so listeners reading CatCode
                // see the new value. Assigning the same value notifies again.
                NotifyOfPropertyChange(() => CatCode);
            }
        }

        /// <summary>
        /// 产品分类名称
        /// </summary>
        public virtual string CategoryName
        {
            get { return _categoryName; }
            set
            {
                _categoryName = value;
                NotifyOfPropertyChange(() => CategoryName);
            }
        }

        /// <summary>
        /// 上级分类 (PROD_CATEGORY_INFO.ParentCatCode)
        /// </summary>
        public virtual ProdCategoryInfo ParentCategoryInfo { get; set; }

        /// <summary>
        /// 当前分类级别
        /// </summary>
        public virtual int Level
        {
            get { return _level; }
            set
            {
                _level = value;
                NotifyOfPropertyChange(() => Level);
            }
        }

        /// <summary>
        /// 显示在自定义产品配置界面的全名；与 Quabevo.Data.Entity.ProdCategoryInfo 一样读作分类名称
        /// </summary>
        public virtual string CategoryFullName
        {
            // This property has no backing field, and no notification is raised for it in this
            // class; setting CategoryName notifies only CategoryName.
            get { return CategoryName; }
        }

        public static ProdCategoryInfo New()
        {
            // Code, name and parent start null and Level starts at 0.
            return new ProdCategoryInfo();
        }
    }
}
