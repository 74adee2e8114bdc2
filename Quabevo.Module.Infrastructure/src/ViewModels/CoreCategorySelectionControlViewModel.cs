/*
 * Backs a product-category picker that offers two ways to choose: walking a three-level category
 * tree copied from the category repository, or ticking one of a short list of suggested codes.
 * Codes are ten digits with trailing zeros, and GetLevelsInfo resolves a code into its first,
 * second and third-level ancestors; that chain feeds both the suggestion list and the tree
 * selections. ConfirmCoreCategorySelectionsView reads whichever mode is active and passes the
 * text, code and level to a stored callback if one is set, while Cancel passes null, 0 and 0.
 * CreateIndex builds a Lucene index of keyword-to-category pairs from the SQLite system database,
 * and SearchCatCodes queries that index with exact-term matching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Interface.Infrastructure.ViewModels.ControlViewModels;
using Quabevo.Module.Infrastructure.Repositories;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Domain.Infrastructure;
using System.ComponentModel;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Core.NH;
using Quabevo.Core.Common.Helpers;
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Index;
using Lucene.Net.Documents;
using System.Data.SQLite;
using Quabevo.Module.Infrastructure.Specific.Common.ChineseAnalyzer;
using System.Data;
using Lucene.Net.Search;
using System.Windows.Data;

namespace Quabevo.Module.Infrastructure.ViewModels
{
    public class CoreCategorySelectionControlViewModel : ReadOnlyListManagerViewModel<CoreCategoryCn>, ICoreCategorySelectionControlViewModel
    {

        private readonly ICoreCategoryCnRepository _coreCategoryCnRepository;
        /// <summary>
        /// Caps both the most-used query (through SetMaxResults) and the suggestion dictionary,
        /// which stops taking codes once it holds 4 entries.
        /// </summary>
        private const int recommendInfosLimitCount = 4;

        #region Fields

        private CoreCategoryCn _selectedSecondCoreCategory;
        private bool _isCoreCategoryInLevelsSelected;
        private CoreCategoryCn _selectedThirdCoreCategory;
        private CoreCategoryCn _selectedFirstCoreCategory;
        private string _selectedCoreCategoryText;
        private IList<CoreCategoryCn> _coreCategoryCnList;
        private ICollectionView _usedCategoryCodeAndTextCollectionView;
        private bool _isChooseLevelListCategory;
        private KeyValuePair<long, string>? _selectedCategoryFromCommonCategory;
        private ICollectionView _sameAsSystemDataCodeAndTextCollectionView;



        #endregion

        #region Properties

        public override string DisplayName
        {
            get { return "全部分类"; }
        }
        public IList<CoreCategoryCn> CoreCategoryCnList
        {
            get { return _coreCategoryCnList; }
            set { _coreCategoryCnList = value; }
        }
        public CoreCategoryCn SelectedFirstCoreCategory
        {
            get { return _selectedFirstCoreCategory; }
            set { _selectedFirstCoreCategory = value; }
        }
        public CoreCategoryCn SelectedSecondCoreCategory
        {
            get { return _selectedSecondCoreCategory; }
            set { _selectedSecondCoreCategory = value; }
        }
        public CoreCategoryCn SelectedThirdCoreCategory
        {
            get { return _selectedThirdCoreCategory; }
            set { _selectedThirdCoreCategory = value; }
        }
        public string SelectedCoreCategoryText
        {
            get { return _selectedCoreCategoryText; }
            set { _selectedCoreCategoryText = value; }
        }
        public bool IsCoreCategoryInLevelsSelected
        {
            get { return _isCoreCategoryInLevelsSelected; }
            set { _isCoreCategoryInLevelsSelected = value; }
        }


        /// <summary>
        /// In tree mode this follows IsCoreCategoryInLevelsSelected. Otherwise it needs at least
        /// one suggestion whose flag (Second) is true. It is false if suggestions were never
        /// loaded.
        /// </summary>
        public bool CanConfirmCoreCategorySelectionsView
        {
            get
            {
                if(_isChooseLevelListCategory)
                {
                    return _isCoreCategoryInLevelsSelected;
                }
                else if (_sameAsSystemDataInfos != null)
                {
                    return _sameAsSystemDataInfos.Any(x=>x.Value.Second);
                }
                return false;
            }
        }
        public ICollectionView UsedCategoryCodeAndTextCollectionView
        {
            get { return _usedCategoryCodeAndTextCollectionView; }
            set { _usedCategoryCodeAndTextCollectionView = value; }
        }
        public ICollectionView SameAsSystemDataCodeAndTextCollectionView
        {
            get { return _sameAsSystemDataCodeAndTextCollectionView; }
            set { _sameAsSystemDataCodeAndTextCollectionView = value; }
        }
        /// <summary>
        /// Read-only here; it decides which branch ConfirmCoreCategorySelectionsView takes and
        /// which rule CanConfirmCoreCategorySelectionsView applies.
        /// </summary>
        public bool IsChooseLevelListCategory
        {
            get { return _isChooseLevelListCategory; }
        }
        public bool IsHaveSameAsSysCategory
        {
            get;
            set;
        }
        #endregion

        //索引文件夹路径
        private string _indexPath = string.Format("{0}\\Modules\\CKWIndex\\", CoFuncHelper.QuabevoPath);
        //分词器
        private Analyzer analyzer = new ChineseAnalyzer();

        /// <summary>
        /// 分类选择控件viewmodel构造函数
        /// </summary>
        public CoreCategorySelectionControlViewModel()
            : base()
        {
            // The repository's categories are materialised with ToList, so GetLevelsInfo searches
            // this list rather than querying the repository again.
            _coreCategoryCnRepository = IocApp.GetRoot<ICoreCategoryCnRepository>();
            CoreCategoryCnList = _coreCategoryCnRepository.CoreCategoryCnList.ToList();
            LoadNewCoreCategory();
        }

        //当前为新增分类的方法规范
        private void LoadNewCoreCategory()
        {
            // Clears every level, the selected flag and the text, so the control starts with
            // nothing chosen.
            SelectedThirdCoreCategory = null;
            SelectedFirstCoreCategory = SelectedSecondCoreCategory = null;
            IsCoreCategoryInLevelsSelected = false;
            SelectedCoreCategoryText = null;
        }

        //当前为选择已有分类的方法规范
        private void LoadInfos(long catCode, IList<long> sameCatCodes)
        {
            // Tree selections are cleared first. Suggestions are then built from sameCatCodes,
            // with catCode marked as chosen if it is among them, and finally the tree is filled
            // from catCode.
            SelectedFirstCoreCategory = null;
            SelectedThirdCoreCategory = SelectedSecondCoreCategory = null;
            LoadSameAsSystemDataInfos(catCode, sameCatCodes);
            LoadLevelInfos(catCode);
        }

        /// <summary>
        /// 根据分类码加载3级分类信息
        /// </summary>
        /// <param name="catCode"></param>
        private void LoadLevelInfos(long catCode)
        {
            // Any level can come back null, for example when catCode is 0.
            CommonTuple<CoreCategoryCn, CoreCategoryCn, CoreCategoryCn> levels = GetLevelsInfo(catCode);
            SelectedFirstCoreCategory = levels.First;

            SelectedSecondCoreCategory = levels.Second;
            SelectedThirdCoreCategory = levels.Third;
        }

        /// <summary>
        /// 加载用户使用过的
        /// </summary>
        private void LoadUsedInfos()
        {
            // Groups inquiry product rows by CatCode and orders them by row count, most used
            // first, keeping at most 4 as code-to-text pairs. The view is replaced only when
            // something was found, so an empty result leaves the previous view in place.
            _repository = _repository ?? IocApp.Get<Interface.InquireBill.Repositories.IInquireBillRepository>();
            Dictionary<long, string> usedCategories = (((INhRepository)_repository).CreateQuery("select p from ProdInfoOfInquire p group by p.CatCode order by count(p) desc")
                .SetMaxResults(recommendInfosLimitCount).List<Quabevo.Domain.Modules.Bills.ProdInfoOfInquire>()).ToDictionary<ProdInfoOfInquire, long, string>(p => p.CatCode, p => p.CoreCategoryTypeCnText);
            if (usedCategories.Count != 0)
            {
                UsedCategoryCodeAndTextCollectionView = CollectionViewSource.GetDefaultView(usedCategories);
            }
        }

        /// <summary>
        /// 根据传入的分类码加载与系统字典近似的分类（近似只到4级，3级没有4级的，就卡在3级上，2级也是卡在2，然后过滤重复）
        /// </summary>
        /// <param name="currentCatCode"></param>
        /// <param name="catCodes"></param>
        private void LoadSameAsSystemDataInfos(long currentCatCode, IList<long> catCodes)
        {
            // The dictionary is created once and its default view is bound to it. Later calls
            // clear and refill that same instance so the binding stays valid, and the Refresh at
            // the end is needed because a plain Dictionary raises no change notifications.
            if (_sameAsSystemDataInfos == null)
            {
                _sameAsSystemDataInfos = new Dictionary<long, CommonTuple<string, bool>>();
                SameAsSystemDataCodeAndTextCollectionView = CollectionViewSource.GetDefaultView(_sameAsSystemDataInfos);
            }
            else
            {
                _sameAsSystemDataInfos.Clear();
            }
            if (catCodes != null)
            {
                foreach (long catCode in catCodes)
                {
                    CommonTuple<CoreCategoryCn, CoreCategoryCn, CoreCategoryCn> levels = GetLevelsInfo(catCode);
                    // A code is kept only if it resolves to a third-level entry, or to a
                    // second-level entry that has no children. For example, a second-level code
                    // 1203000000 whose node has children is skipped, while 1203050000 with a
                    // third-level match is kept.
                    if (levels.Second != null && (levels.Third != null || levels.Second.Children == null || !levels.Second.Children.Any()))
                    {
                        // The key is the deepest resolved code, so a repeated code overwrites its
                        // entry instead of adding one. Every entry starts unselected.
                        _sameAsSystemDataInfos[levels.Third != null ? levels.Third.CatCode : levels.Second.CatCode] = new CommonTuple<string, bool>(FormatInfoText(levels.First, levels.Second, levels.Third), false);
                        // The count is checked after each insert, and an overwrite does not raise
                        // it, so duplicates do not use up any of the 4 slots.
                        if (_sameAsSystemDataInfos.Count == recommendInfosLimitCount) break;
                    }
                }
            }
            // The current code is marked chosen only if it made it into the suggestions; otherwise
            // nothing is chosen and list-mode confirmation stays disabled.
            if (_sameAsSystemDataInfos.ContainsKey(currentCatCode))
            {
                _sameAsSystemDataInfos[currentCatCode].Second = true;
            }
            _sameAsSystemDataCodeAndTextCollectionView.Refresh();
        }

        /// <summary>
        /// 获取3级分类的信息
        /// </summary>
        /// <param name="catCode"></param>
        /// <returns></returns>
        private CommonTuple<CoreCategoryCn, CoreCategoryCn, CoreCategoryCn> GetLevelsInfo(long catCode)
        {
            CoreCategoryCn firstInfo = null, secondInfo = null, thirdInfo = null;
            // A code of 0 yields three nulls.
            if (catCode != 0)
            {
                // The first-level code keeps the first two digits and pads the rest with zeros,
                // e.g. 1203050000 becomes 1200000000.
                string firstCode = catCode.ToString().Substring(0, 2) + "00000000";
                firstInfo = CoreCategoryCnList.FirstOrDefault(c => c.CatCode == long.Parse(firstCode));
                // Trailing zeros are stripped to count the significant digits. For 1203000000 this
                // gives "1203", length 4, so catCode itself is looked up among the first level's
                // children. Codes with more than 6 significant digits resolve only the first
                // level.
                if (catCode.ToString().TrimEnd('0').Length <= 4)
                {
                    secondInfo = firstInfo.Children.FirstOrDefault(c => c.CatCode == catCode);
                }
                else if (catCode.ToString().TrimEnd('0').Length <= 6)
                {
                    // For 1203050000 the significant part is "120305", length 6, so the second
                    // level is 1203000000 and catCode is looked up among that entry's children.
                    string secondCode = catCode.ToString().Substring(0, 4) + "000000";
                    secondInfo = firstInfo.Children.FirstOrDefault(c => c.CatCode == long.Parse(secondCode));
                    if (secondInfo != null)
                    {
                        thirdInfo = secondInfo.Children.FirstOrDefault(c => c.CatCode == catCode);
                    }
                }
            }
            return new CommonTuple<CoreCategoryCn, CoreCategoryCn, CoreCategoryCn>(firstInfo, secondInfo, thirdInfo);
        }

        /// <summary>
        /// 选择了两种分类方式但是点了确定触发的动作
        /// </summary>
        public void ConfirmCoreCategorySelectionsView()
        {
            long catCode = 0;
            int catLevel = 0;
            // Both branches produce the text, the code and a level that are handed to the
            // callback.
            if (IsChooseLevelListCategory)
            {
                _selectedCoreCategoryText = FormatInfoText(_selectedFirstCoreCategory, _selectedSecondCoreCategory, _selectedThirdCoreCategory);
                // The deepest chosen level wins, so at least a second-level selection is expected
                // in tree mode.
                CoreCategoryCn lastLevelInfo = _selectedThirdCoreCategory ?? _selectedSecondCoreCategory;
                catCode = lastLevelInfo.CatCode;
                catLevel = lastLevelInfo.CatLevel;
            }
            else
            {
                // Takes the first suggestion whose flag is true.
                KeyValuePair<long, CommonTuple<string, bool>> selectedInfo = _sameAsSystemDataInfos.FirstOrDefault(x => x.Value.Second);
                _selectedCoreCategoryText = selectedInfo.Value.First;
                catCode = selectedInfo.Key;
                // The level comes from the significant digits: 1203050000 has 6 and is third
                // level, while 1203000000 has 4 and is second level.
                catLevel = catCode.ToString().TrimEnd('0').Length > 4 ? (int)CoreCategoryLevel.ThirdLevel : (int)CoreCategoryLevel.SecondLevel;
            }
            if (_confirmCoreCategorySelections == null) return;
            _confirmCoreCategorySelections(_selectedCoreCategoryText, catCode, catLevel);
        }

        private Action<string, long, int> _confirmCoreCategorySelections;
        private Dictionary<long, CommonTuple<string, bool>> _sameAsSystemDataInfos;
        private string _prodName;

        /// <summary>
        /// 格式化传入的小于2级的分类信息，按顺序返回用分隔符隔开的分类名
        /// </summary>
        /// <param name="firstInfo"></param>
        /// <param name="secondInfo"></param>
        /// <param name="thirdInfo"></param>
        /// <returns></returns>
        private string FormatInfoText(CoreCategoryCn firstInfo, CoreCategoryCn secondInfo, CoreCategoryCn thirdInfo)
        {
            // Names are joined with " > " and trailing spaces and '>' are trimmed, so missing
            // deeper levels leave no dangling separator. For example, A, B, null gives "A > B > "
            // and then "A > B".
            return string.Format("{0} > {1} > {2}", firstInfo == null ? string.Empty : firstInfo.CatNameCn, secondInfo == null ? string.Empty : secondInfo.CatNameCn, thirdInfo == null ? string.Empty : thirdInfo.CatNameCn).TrimEnd(' ', '>');
        }

        /// <summary>
        /// 取消选择分类方法
        /// </summary>
        public void Cancel()
        {
            if (_confirmCoreCategorySelections != null)
            {
                // Cancellation is reported through the same callback with null text, code 0 and
                // level 0.
                _confirmCoreCategorySelections(null, 0, 0);
            }
        }

        public void CreateIndex()
        {
            SQLiteConnection cnn = new SQLiteConnection(UnitOfWork.SystemDataConnectionString);
            cnn.Open();                                                            //打开数据库
            // Each keyword/category pair becomes one document, added in descending prod_num order.
            SQLiteCommand cmd = new SQLiteCommand("select k.KEYWORD,kc.CAT_CODE from Sys_ProdInfo_KeyWord k join Sys_ProdInfo_KeyWord_Category kc on k.KEYWORD_ID=kc.KEYWORD_ID order by kc.prod_num desc", cnn);
            //创建sql语句
            DataTable dt = new DataTable();                                        //创建表
            SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);                     //创建数据适配
            da.Fill(dt);                                                           //填充表
            SQLiteDataReader sqlreder = cmd.ExecuteReader();                       //创建数据读取
            //执行创建新索引

            //创建一个IndexWriter对象
            //参数：path为索引出力目录，analyzer为分词器
            //create 为true,表示新创建索引文件，若默认或false,则继续追加

            IndexWriter writer = new IndexWriter(Lucene.Net.Store.FSDirectory.Open(new DirectoryInfo(_indexPath)), analyzer, true, IndexWriter.MaxFieldLength.LIMITED);
            try
            {
                while (sqlreder.Read())
                {
                    Document doc = new Document();                                                                //创建文档对象
                    // NOT_ANALYZED stores the whole keyword as a single term, so only an exact
                    // full-keyword match finds it later.
                    doc.Add(new Field("KeyWord", sqlreder["KEYWORD"].ToString(), Field.Store.YES, Field.Index.NOT_ANALYZED));                  //添加字段
                    // The category code is stored for retrieval but not indexed, so it cannot be
                    // searched on.
                    doc.Add(new Field("CatCode", sqlreder["CAT_CODE"].ToString(), Field.Store.YES, Field.Index.NO));                //添加字段
                    writer.AddDocument(doc);                                                                      //将doc添加到IndexWriter
                }
                writer.Optimize();       //对索引进行优化
                writer.Close();          //释放资源
                sqlreder.Close();        //关闭DataReader
            }
            catch (Exception)
            {
                // The reader is closed and the original exception is rethrown to the caller.
                sqlreder.Close();        //关闭DataReader
                throw;
            }
        }




        public IList<long> SearchCatCodes(string key)
        {
            // Returns at most 50 codes, highest score first.
            int resultsCount = 50;
            string fieldOfKey = "KeyWord";
            string fieldOfCode = "CatCode";
            #region 方式一 最基础的方式 使用TermQuery 效果为精确字匹配
            List<long> resultCodes = new List<long>();
            IndexReader reader = null;
            IndexSearcher search = null;
            try
            {
                // The index is opened read-only from the same folder CreateIndex writes to.
                reader = IndexReader.Open(Lucene.Net.Store.FSDirectory.Open(new DirectoryInfo(_indexPath)), true);
                search = new IndexSearcher(reader);
                // A TermQuery is not analysed, so the key must equal a stored keyword exactly; a
                // partial word returns nothing.
                TermQuery query = new TermQuery(new Term(fieldOfKey, key));
                var tdc = TopScoreDocCollector.Create(resultsCount, true);
                search.Search(query, tdc);
                ScoreDoc[] docs = tdc.TopDocs().ScoreDocs;

                for (int i = 0; i < docs.Count(); i++)
                {
                    ScoreDoc sd = docs[i];
                    Document doc = search.Doc(sd.Doc);
                    Field field = doc.GetField(fieldOfCode);
                    // Each stored CatCode string is parsed back into a long.
                    resultCodes.Add(long.Parse(field.StringValue));                                                        //取出属性中的值
                }
            }
            finally
            {
                // The finally block releases the searcher and reader whether or not the search
                // fails.
                if (search != null)
                    search.Dispose();                                                                           //释放IndexSearcher资源
                if (reader != null)
                    reader.Dispose();                                                                  //关闭IndexReader,释放资源
            }
            #endregion
            return resultCodes;
        }

    }
}
