/*
 * Models the product category tree. QuabevoProdCategoryNewResponse carries one category under the
 * data key, and each ProdCategoryInfo node holds its nested categories in Children, read from the
 * children key at every level. ChildrenView exposes those children to WPF sorted by display order.
 * AllCategoryInfo supplies a synthetic root, and Copy duplicates a node's own fields without its
 * subtree.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quabevo.Data.Entity
{
	public class QuabevoProdCategoryNewResponse : QuabevoResponseInfoBase
	{
		[JsonProperty("data")]
		public ProdCategoryInfo Info { get; set; }
	}

	public class ProdCategoryInfo : NotifyEntity
	{
		private string _catCode;
		private string _categoryFullName;
		private string _categoryName;
		private ObservableCollection<ProdCategoryInfo> _children;
		private int _level;
		private int _num;
		private string _parentCatCode;
		private ProdCategoryInfo _parentCategoryInfo;
		private IList<ProdInfo> _prodInfos;
		private int _prodsCount;
		private int _orderCode;

		/// <summary>分类代码
		/// </summary>
		[JsonProperty("code")]
		public string CatCode
		{
			get { return _catCode; }
			set
			{
				_catCode = value;
				NotifyOfPropertyChange(() => CatCode);
			}
		}

		/// <summary>产品分类名称
		/// </summary>
		[JsonProperty("name")]
		public string CategoryName
		{
			get { return _categoryName; }
			set
			{
				_categoryName = value;
				NotifyOfPropertyChange(() => CategoryName);
			}
		}

		/// <summary>当前分类级别 
		/// </summary>
		[JsonProperty("level")]
		public int Level
		{
			get { return _level; }
			set
			{
				_level = value;
				NotifyOfPropertyChange(() => Level);
			}
		}

		/// <summary>上级产品分类代码
		/// </summary>
		[JsonProperty("parentCatCode")]
		public string ParentCatCode
		{
			get { return _parentCatCode; }
			set
			{
				_parentCatCode = value;
				NotifyOfPropertyChange(() => ParentCatCode);
			}
		}

		/// <summary>上级产品分类名称
		/// </summary>
		[JsonProperty("parentCatName")]
		public string ParentCatName { get; set; }

		/// <summary>显示顺序
		/// </summary>
		[JsonProperty("orderCode")]
		public int OrderCode
		{
			get { return _orderCode; }
			set
			{
				_orderCode = value;
				NotifyOfPropertyChange(() => OrderCode);
			}
		}

		public ProdCategoryInfo ParentCategoryInfo
		{
			get { return _parentCategoryInfo; }
			set
			{
				_parentCategoryInfo = value;
				NotifyOfPropertyChange(() => ParentCategoryInfo);
			}
		}

		/// <summary>显示在自定义产品配置界面(账户设置下)的全名.
		/// </summary>
		public string CategoryFullName
		{
			// The full name given (e.g. "A > B" from the category queries); the name while none is given.
			get { return _categoryFullName ?? CategoryName; }
			set
			{
				_categoryFullName = value;
				NotifyOfPropertyChange(() => CategoryFullName);
			}
		}

		/// <summary>产品分类下的子产品分类信息
		/// </summary>
		[JsonProperty("children")]
		public ObservableCollection<ProdCategoryInfo> Children
		{
			get { return _children; }
			set
			{
				_children = value;
				NotifyOfPropertyChange(() => Children);
				// ChildrenView has no field and is taken from Children, so it is announced
				// together with it.
				NotifyOfPropertyChange(() => ChildrenView);
			}
		}

		/// <summary>认为需要排序的来源,就是前端查看子分类信息的界面.无需排序源头（比如源头自定义分类界面不必根据OrderCode进行排序)
		/// </summary>
		public ICollectionView ChildrenView
		{
			get
			{
				// GetDefaultView returns the view WPF shares for this collection, so the sort set
				// here applies to every binding that uses the default view of Children. With
				// Children null the view is null and is returned as is.
				var collectionView = CollectionViewSource.GetDefaultView(Children);
				// Rebuilds the sort unless exactly one sort description is present. The order is
				// by OrderCode with ties broken by CatCode, both ascending; for example, (2,"B"),
				// (1,"C") and (1,"A") show as A, C, B.
				if (collectionView == null || collectionView.SortDescriptions.Count == 1) return collectionView;
				collectionView.SortDescriptions.Clear();
				collectionView.SortDescriptions.Add(new SortDescription("OrderCode", ListSortDirection.Ascending));
				collectionView.SortDescriptions.Add(new SortDescription("CatCode", ListSortDirection.Ascending));
				return collectionView;
			}
		}

		/// <summary>
		/// 产品信息数据
		/// </summary>
		public IList<ProdInfo> ProdInfos
		{
			get { return _prodInfos; }
			set
			{
				_prodInfos = value;
				NotifyOfPropertyChange(() => ProdInfos);
			}
		}

		/// <summary>当前产品分类下所有产品的数量
		/// </summary>
		public int ProdsCount
		{
			get { return _prodsCount; }
			set
			{
				_prodsCount = value;
				NotifyOfPropertyChange(() => ProdsCount);
			}
		}

		/// <summary>当前分类的产品数量
		/// </summary>
		public int Num
		{
			get { return _num; }
			set
			{
				_num = value;
				NotifyOfPropertyChange(() => Num);
			}
		}


		/// <summary>
		/// 产品分类根目录
		/// </summary>
		public static ProdCategoryInfo AllCategoryInfo
		{
			// Builds a new node on every read, so two reads give different objects. The fixed
			// CatCode "AllManager" and Level 0 identify the root, and its display name comes from
			// the "AllCategory" language entry.
			get
			{
				var info = New();
				info.CategoryName = LanguageReader.GetValue("AllCategory");
				info.CatCode = "AllManager";
				info.Level = 0;
				info.Id = 0; // Id is主键,确保根目录添加的产品分类的无主键情况下唯一.
				return info;
			}
		}
		public static ProdCategoryInfo New()
		{
			var info = new ProdCategoryInfo
			{
				ProdsCount = 0
			};
			return info;

		}
		/// <summary>
		/// Copies the node's scalar fields into a fresh instance. Id, Num, CategoryFullName,
		/// ParentCategoryInfo and ProdInfos are not carried over, and Children starts empty, so the
		/// copy holds no subtree and no parent link.
		/// </summary>
		public static ProdCategoryInfo Copy(ProdCategoryInfo info)
		{
			var result = New();
			result.CatCode = info.CatCode;
			result.CategoryName = info.CategoryName;
			result.ParentCatCode = info.ParentCatCode;
			result.ParentCatName = info.ParentCatName;
			result.Level = info.Level;
			result.ProdsCount = info.ProdsCount;
			result.IsDemo = info.IsDemo;
			result.OrderCode = info.OrderCode;
			result.Children = new ObservableCollection<ProdCategoryInfo>();
			return result;
		}

		/// <summary>
		/// Empty: this type clears nothing when asked to reset its collections, so Children and
		/// ProdInfos keep their contents.
		/// </summary>
		public override void ResetObservableCollection()
		{

		}
	}
}
