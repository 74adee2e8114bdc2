/*
 * Records user-behavior events for upload and keeps a local text log. BehaviorLogAttribute's
 * static dictionary maps UI action labels to tracking codes. WriteHomeBehavior looks a label up
 * and passes the timestamped code to the BehaviourLocusSender singleton, which enriches it with
 * machine details and queues it. A timer in the sender drains the queue in batches and sends each
 * batch through a request. Separately, the attribute appends timestamped lines to a file under the
 * local app-data path, and it keeps an in-memory list that GetGlobalOperationsLogs hands back and
 * clears under a monitor.
 */
using System.IO;
using System.Linq;
using Quabevo.Core.Common.Helpers;
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Core.Infrastructure.Extensions;
using System.Windows.Threading;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure;

namespace Quabevo.Core.ViewModelComponent.Special
{
    /// <summary>
    /// Marks a method with a behavior key; at most one per method, and it is not inherited by
    /// overrides. As an IPreProcessor, Execute passes the stored key to Write.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class BehaviorLogAttribute : Attribute, IPreProcessor
    {
        /// <summary>
        /// Path of the text log that WriteLog appends to, Read returns and WriteLines overwrites.
        /// </summary>
        private static readonly string _logfilePath;
        private static readonly string _homeBLFilePath;

        private string _key;
        /// <summary>
        /// Runs once, before the first use of any static member, and fills Dic. Keys are UI action
        /// labels; values are underscore names or numeric strings sent as the tracked type.
        /// Assigning through the indexer replaces any earlier value for the same key, so for a
        /// repeated key the last assignment is the one looked up.
        /// </summary>
        static BehaviorLogAttribute()
        {
            _logfilePath = Path.Combine(UrlHelper.AppDataLocalPath, "LL");
            _homeBLFilePath = Path.Combine(UrlHelper.AppDataLocalPath, "HomeBL");
            
            Dic = new Dictionary<string, string>();
            //顶部菜单栏
            Dic["物品管理"] = "Prod_Manager";
            Dic["供应商管理"] = "Supplier_Manager";
            Dic["合约管理"] = "Contract_Manager";
            Dic["请购管理"] = "PurchaseRequisition_Manager";
            Dic["询报价管理"] = "InquireQuote_Manager";
            Dic["订购管理"] = "PurchaseOrder_Manager";
            Dic["收货管理"] = "Received_Manager";
            Dic["退货管理"] = "Returned_Manager";
            Dic["报表中心"] = "Report_Manager";
            Dic["库存管理"] = "Warehouse_Manager";
            Dic["付款管理"] = "PaymentRecord_Manager";
            Dic["数据备份成功"] = "DataBackup_Success";
            Dic["数据恢复成功"] = "DataRecovery_Success";
            Dic["数据恢复失败"] = "DataRecovery_Fail";
            Dic["查看工作记录"] = "Shell_OpenWorkHistory";
            Dic["置为全部交付"] = "Module_CompleteDeliver";

            Dic["新手引导提示"] = "10046";
            Dic["跳过新手引导"] = "10047";
            Dic["管理库存"] = "10048";
            Dic["管理日常采购"] = "10049";
            Dic["管理项目采购"] = "10050";
            Dic["管理询报价"] = "10051";
            Dic["开始使用"] = "10052";
            Dic["再看一遍管理库存"] = "10053";
            Dic["再看一遍管理日常采购"] = "10054";
            Dic["再看一遍管理项目采购"] = "10055";
            Dic["再看一遍管理询报价"] = "10056";

            //报表模块日志
            Dic["报表专辑1"] = "10057";
            Dic["报表专辑2"] = "10058";
            Dic["报表专辑3"] = "10059";
            Dic["报表专辑4"] = "10060";

            //云备份
            Dic["首页备份至云端"] = "10061";
            Dic["云端备份时文件大小超过上限"] = "10062";

            //云备份优化
            Dic["引导登录弹窗立即登录"] = "10063";
            Dic["云端有新备份数据弹窗"] = "10064";
            Dic["云端有新备份数据弹窗我要恢复"] = "10065";

            //出库单-查库存
            Dic["出库单-查库存"] = "10067";
            //出入库均价-标记
            Dic["出库单-入库均价"]="10068";
            //出库单-最近出库单价
            Dic["出库单-最近出库价"] = "10069";
            //出库单-参考价格
            Dic["出库单-参考价格"] = "10070";

            //多仓库管理
            Dic["多仓库管理"] = "10071";

            //欢迎页-秒录单
            Dic["欢迎页秒录单"] = "10072";
            //欢迎页-秒统计
            Dic["欢迎页秒统计"] = "10073";
            //欢迎页-进程管控
            Dic["欢迎页进程管控"] = "10074";
            //欢迎页-看APP
            Dic["欢迎页看APP"] = "10075";
            //欢迎页-跳过
            Dic["欢迎页跳过"] = "10076";
            //欢迎页-立即使用
            Dic["欢迎页立即使用"] = "10077";

            //经济订货批量计算器
            Dic["经济订货批量计算器打开"] = "10078";
            Dic["经济订货批量计算器立即计算"] = "10079";

            //安全库存计算器
            Dic["安全库存计算器打开"] = "10080";
            Dic["安全库存计算器立即计算"] = "10081";
            //统计升级
            Dic["统计升级提示框稍后再说"] = "10082";
            Dic["统计升级提示框立即升级"] = "10083";
            Dic["统计升级提示框该次升级的不再提醒"] = "10084";
            //订单打印自定义模板
            Dic["订单-自定义打印"] = "10100";
            Dic["订单-模板达到上限"] = "10101";

            //ABC分类
            Dic["物品ABC分类工具打开"] = "10102";
            Dic["物品ABC分类工具计算"] = "10103";
            Dic["物品ABC分类下载查看"] = "10106";
            Dic["物品ABC分类立即更新"]="10107";
            Dic["供应商ABC分类工具打开"] = "10104";
            Dic["供应商ABC分类工具计算"] = "10105";
            Dic["供应商ABC分类下载查看"] = "10108";
            Dic["供应商ABC分类立即更新"] = "10109";

            //订单打印预览
            Dic["订单-打印"] = "10110";

            //信用数据
            Dic["供应商资源"] = "10111";

            //演示数据
            Dic["关闭演示数据"] = "10112";
            //物品选择
            Dic["选择物品弹层单选图标"] = "10113";
            Dic["选择物品联想结果-新增"] = "10114";
            Dic["选择物品联想结果-查看全部"] = "10115";
            //供应商选择
            Dic["选择供应商弹层单选图标"] = "10116";
            Dic["选择供应商联想结果-新增"] = "10117";
            Dic["选择供应商联想结果-查看全部"] = "10118";

            //物品批量添加
            Dic["物品批量添加功能"]="10119";
            //出库单打印/预览
            Dic["出库单-打印/预览"]="10120";
            Dic["出库单-新增模板"] = "10121";
            Dic["出库单-导出Excel"] = "10122";
            Dic["出库单-打印"] = "10123";
            Dic["出库单-模板达到上限"] = "10124";
            //入库单打印/预览
            Dic["入库单-打印/预览"] = "10125";
            Dic["入库单-新增模板"] = "10126";
            Dic["入库单-导出Excel"] = "10127";
            Dic["入库单-打印"] = "10128";
            Dic["入库单-模板达到上限"] = "10129";

            //7.0 订购单-查库存
            Dic["订购单-查库存"] = "10130";
            //7.0 订购单-最近订购价
            Dic["订购单-最近订购价"] = "10131";
            Dic["订购单-最高订购价"] = "10132";
            Dic["订购单-最低订购价"] = "10133";
            //7.0 请购单-查库存
            Dic["请购单-查库存"] = "10134";
            Dic["请购单-最近订购价"] = "10135";
            Dic["请购单-最高订购价"] = "10136";
            Dic["请购单-最低订购价"] = "10137";
            Dic["出库单-入库均价(含期初)"] = "10138";

            //物品收货按钮
            Dic["收货单-新建收货单"] = "10139";
            //批量流转
            Dic["批量流转-收货至入库"]="10148";
            //软件底部状态栏-推荐给好友
            Dic["软件底部状态栏-推荐给好友"] = "10140";
            //用户评价成功-推荐给好友
            Dic["用户评价成功-推荐给好友"] = "10141";
            //右下角提示框-立即分享
            Dic["右下角提示框-立即分享"] = "10142";
            //分享界面-复制到聊天工具
            Dic["分享界面-复制到聊天工具"] = "10143";

            //待办事项
            Dic["待办事项-弹层打开"] = "10144";
            Dic["待办事项-库存高于上限"] = "10146";
            Dic["待办事项-库存低于下限"] = "10145";
            Dic["待办事项-订单交付提醒"] = "10147";
            //演示数据
            Dic["演示数据-装载"] = "10152";
            Dic["演示数据-总数"] = "10153";
            Dic["演示数据-装载"] = "10152";

            //物品中启新建类目
            Dic["物品类目-新建类目按钮"] = "10154";
            Dic["物品类目-箭头左击新增"] = "10155";
            Dic["物品类目-新建物品新增"] = "10156";

            //--------首页----以下是所有原home开头的方法的调用    
            Dic["顶部菜单栏-首页"] = "10000";
            Dic["顶部菜单栏-物品"] = "10001";
            Dic["顶部菜单栏-供应商"]= "10002";
            Dic["顶部菜单栏-合约"] = "10003";
            Dic["顶部菜单栏-请购"] = "10004";
            Dic["顶部菜单栏-询报价"] = "10005";
            Dic["顶部菜单栏-订购"] = "10006";
            Dic["顶部菜单栏-收退货"] = "10007";
            Dic["顶部菜单栏-出入库"] = "10008";
            Dic["顶部菜单栏-付款"] = "10009";
            Dic["顶部菜单栏-报表中心"] = "10010";
            Dic["顶部菜单栏-备份至云端"] = "10011";

            Dic["顶部菜单栏-百卓采购网账号登录"] = "10012";

            Dic["顶部任务栏-密码锁"] = "10013";

            Dic["首页-消息中心更多按钮"] = "10014";
            Dic["首页-打开消息中心弹层"] = "10015";
            Dic["首页-查看本月订购流水明细表"] = "10016";
            Dic["首页-查看本月收货流水明细表"] = "10017";

            Dic["首页-管理物品"] = "10018";
            Dic["首页-管理供应商"] = "10019";
            Dic["首页-导入订单"] = "10020";
            Dic["首页-录入收货单"] = "10021";
            
            Dic["首页-导入物品"]= "10022";
            Dic["首页-导入供应商"] = "10023";
            Dic["首页-流程-录入我的公司信息"] = "10024";
            Dic["首页-流程-录入物品"] = "10025";
            Dic["首页-流程-录入供应商"] = "10026";
            Dic["首页-查看新手引导"] = "10027";

            Dic["首页-热门报表-供应商供货流水明细表"] = "10028";
            Dic["首页-热门报表-物品收退货流水明细表"] = "10029";
            Dic["首页-热门报表-库存汇总表"] = "10030";

            Dic["首页-工作提醒"]= "10031";
            Dic["首页-工作记录"] = "10032";
            Dic["首页-新建日程"] = "10033";

            Dic["首页-最近3个月订单数"] = "10034";
            Dic["首页-新建订购单"] = "10035";

            Dic["首页-最近3个月出入库"] = "10036";
            Dic["首页-新建入库单"] = "10037";
            Dic["首页-物品数量"] = "10038";
            Dic["首页-管理物品"] = "10039";
            Dic["首页-供应商数量"] = "10040";
            Dic["首页-待交付的供应商"] = "10041";
            Dic["首页-常用报表"] = "10042";
            Dic["首页-报表中心"] = "10043";
            
        }
        /// <summary>
        /// The key is kept per attribute instance and used only when Execute runs.
        /// </summary>
        public BehaviorLogAttribute(string key)
        {
            _key = key;
        }

        /// <summary>
        /// Lock object used by GetGlobalOperationsLogs around copying and clearing the in-memory
        /// list.
        /// </summary>
        private static object _objMonitor = new object();
        private static IList<string> _globalOperationsLogs = new List<string>();
        /// <summary>
        /// Returns true whatever Write does with the key.
        /// </summary>
        public bool Execute()
        {
            Write(_key);
            return true;
        }
        /// <summary>
        /// Takes a snapshot of the in-memory logs and then empties the list, so each entry is
        /// returned once. For example, with 5 buffered entries the first call returns 5 and a
        /// second call returns 0. If the lock is not acquired within 3 seconds, an empty list is
        /// returned and the buffer is left as it was.
        /// </summary>
        public static IList<string> GetGlobalOperationsLogs()
        {
            var logs = new List<string>();
            if (Monitor.TryEnter(_objMonitor, TimeSpan.FromSeconds(3)))
            {
                logs = _globalOperationsLogs.ToList();
                ClearLogInMemery();
                Monitor.Exit(_objMonitor);
            }
            return logs;
        }

        public static void WriteLogInMemery(string log)
        {
            // Entries take the form "yyyy-MM-dd HH:mm:ss;text", using local time.
            log = string.Format("{0};{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), log);
            _globalOperationsLogs.Add(log);
        }

        public static void ClearLogInMemery()
        {
            _globalOperationsLogs.Clear();
        }

        /// <summary>
        /// Appends one timestamped line by reading the whole file and writing it back, so the cost
        /// grows with the file size. Any exception is reported as a MainProgram error-log request
        /// instead of being thrown to the caller.
        /// </summary>
        public static void WriteLog(string log)
        {
            try
            {
                log = string.Format("{0};{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), log);
                
                // On the first write, the file is created containing just this line, and the
                // method returns early.
                if (!File.Exists(_logfilePath))
                {
                    var sw = File.CreateText(_logfilePath);
                    sw.WriteLine(log);
                    sw.Flush();
                    sw.Close();
                    return;
                }
                // ToList reads all lines into memory before the rewrite; ReadLines is lazy and
                // holds the file open while enumerating, so writing the same file during
                // enumeration would conflict.
                var tmpLineList = File.ReadLines(_logfilePath).ToList();
                tmpLineList.Add(log);
                
                File.WriteAllLines(_logfilePath, tmpLineList);
            }
            catch (Exception ex)
            {
                // Collects the exception text and sends it as an error log with zero ids.
                log = LogHelper.CollectError(ex);
                QuabevoErrorLogInfo.New(0, 0, null, log, QuabevoErrorLogType.MainProgram, "", "").Request();
            }
        }

        public static void Write(string key)
        {
        }

        /// <summary>
        /// Public and settable, so callers can replace the table; WriteHomeBehavior reads whatever
        /// instance is current.
        /// </summary>
        public static IDictionary<string, string> Dic { get; set; } 

        /// <summary>
        /// 记录首页相关
        /// </summary>
        /// <param name="key"></param>
        public static void WriteHomeBehavior(string key)
        {
            // A key that is not in Dic is dropped silently. A known key is paired with the current
            // time and its mapped code and queued in the sender. The first call here creates the
            // sender, which starts its upload timer.
            try
            {
                if (!Dic.ContainsKey(key)) return;
                BehaviourLocusSender.CreateInstance().AddLog(new Tuple<DateTime, string>(DateTime.Now, Dic[key]));
            }
            catch (Exception ex)
            {
                var infoStr = LogHelper.CollectError(ex);
                QuabevoErrorLogInfo.New(0, 0, null, infoStr, QuabevoErrorLogType.MainProgram, "", "").Request();
            }
        }

        /// <summary>
        /// 记录报表模块
        /// </summary>
        /// <param name="key"></param>
        public static void WriteReportBehavior(string key)
        {
        }

        /// <summary>
        /// Overwrites the whole log file with the given lines, but only if the file already exists;
        /// when it does not, nothing is created.
        /// </summary>
        public static void WriteLines(IList<string> logs)
        {
            if(!File.Exists(_logfilePath))
                return;

            File.WriteAllLines(_logfilePath, logs);
        }

        /// <summary>
        /// Returns an empty list when the log file does not exist yet.
        /// </summary>
        public static IList<string> Read()
        {
            if (!File.Exists(_logfilePath)) return new List<string>();
            
            var logs = File.ReadLines(_logfilePath).ToList();
            return logs;
        }
    }

    /// <summary>
    /// Single shared instance that buffers behavior records and uploads them periodically.
    /// Producers call AddLog; the timer, or a direct call to SendBehaviourLocus, consumes the
    /// queue.
    /// </summary>
    public class BehaviourLocusSender
    {
        /// <summary>
        /// Shared between AddLog tasks that enqueue and GetLogAsync, which dequeues on parallel
        /// threads; ConcurrentQueue allows both at once.
        /// </summary>
        private readonly ConcurrentQueue<BehaviourLocusInfo> _concurrentQueue = new ConcurrentQueue<BehaviourLocusInfo>();
        /// <summary>
        /// Stays null until InitTimer's settings request returns; until then the defaults of 30
        /// seconds and 100 per batch apply.
        /// </summary>
        private BehaviourLocusSetting _setting;

        /// <summary>
        /// Starts InitTimer on a background task, so the settings request does not block whoever
        /// first calls CreateInstance.
        /// </summary>
        private BehaviourLocusSender()
        {
            WpfTask.FactoryStartNew(InitTimer);
        }

        /// <summary>
        /// Sends a snapshot of every queued record without dequeuing any, so those records can also
        /// go out again in a later timer batch.
        /// </summary>
        public void SendBehaviourLocus()
        {
            var localLogInfoList = _concurrentQueue.ToList();
            if (localLogInfoList.Any())
            {
                QuabevoUserActionTraceRequestInfo.New(localLogInfoList).Request<object>(10000);
            }
        }

        /// <summary>
        /// Runs on a background task: dequeues one batch, then starts the request on a further
        /// task. Nothing is sent when the batch is empty.
        /// </summary>
        private void SendBehaviourLocusAsync()
        {
            WpfTask.FactoryStartNew(() =>
            {
                var loglist = GetLogAsync();
                if (loglist.Any())
                {
                    SoaInvokeHelper.TaskStart(() => QuabevoUserActionTraceRequestInfo.New(loglist).Request<object>());
                }

            });
        }

        /// <summary>
        /// Held in a field so the timer stays referenced and keeps firing.
        /// </summary>
        private System.Threading.Timer sendTimer;
        /// <summary>
        /// Interval in milliseconds: 30000 without settings, otherwise TimeInterval seconds times
        /// 1000, e.g. "60" gives 60000. A due time of 0 makes the first tick fire at once. With a
        /// computed period of 0, System.Threading.Timer fires only once.
        /// </summary>
        private void InitTimer()
        {
            _setting = QuabevoUserActionTraceSettingRequestInfo.New().Request<BehaviourLocusSetting>();
            var val = 0;
            if (_setting == null)
                val = 30000;
            else
                val = _setting.TimeInterval.SafelyConvertTo<int>() * 1000;
            TimerCallback tc = obj =>
            {
                SendBehaviourLocusAsync();
            };
            sendTimer = new System.Threading.Timer(tc, null, 0, val);
        }
        /// <summary>
        /// 处理日志方法
        /// </summary>
        /// <param name="log"></param>
        public void AddLog(Tuple<DateTime, string> log)
        {
            // Enqueuing happens on a background task, so records from rapid calls may enter the
            // queue out of call order. The caller's timestamp in Item1 keeps the actual time.
            // Item2 becomes the tracked type, and machine details are read from Computer when the
            // task runs.
            WpfTask.FactoryStartNew(() =>
            {
                _concurrentQueue.Enqueue(new BehaviourLocusInfo()
                {
                    ClientId = Computer.ClientId,
                    ComputerName = Computer.ComputerName,
                    ClientVersion = Computer.ClientVersionNumber,
                    OperationSystemName = Computer.OSProductName,
                    Source = Computer.SourceMark,
                    MACAddress = Computer.MacAddress,
                    GUID = Computer.OEMInfo,
                    BURIED_TYPE = log.Item2,
                    CLIENT_ADDED_TIME = log.Item1
                });
            });
        }
        /// <summary>
        /// Runs the batch size as parallel iterations, each trying one dequeue, so at most that
        /// many records are returned. For example, with BatchSendNum 50 and 20 queued, 20 come back
        /// and the queue ends empty. The lock is needed because List is not thread-safe, and result
        /// order can differ from queue order.
        /// </summary>
        public IList<BehaviourLocusInfo> GetLogAsync()
        {
            var resultList = new List<BehaviourLocusInfo>();
            var val = 0;
            if (_setting == null)
                val = 100;
            else
                val = _setting.BatchSendNum.SafelyConvertTo<int>();
            Parallel.For(0, val, i =>
            {
                BehaviourLocusInfo info = null;
                if (_concurrentQueue.TryDequeue(out info) && info != null)
                {
                    lock (resultList)
                    {
                        resultList.Add(info);
                    }
                }
            });
            return resultList;

        }

        /// <summary>
        /// Created lazily by CreateInstance and then reused for the life of the process.
        /// </summary>
        private static BehaviourLocusSender _curBehaviourLocusSender;

        /// <summary>
        /// The first call constructs the sender, and so starts the settings request and the timer;
        /// later calls return the same instance.
        /// </summary>
        public static BehaviourLocusSender CreateInstance()
        {
            return _curBehaviourLocusSender ?? (_curBehaviourLocusSender = new BehaviourLocusSender());
        }

    }

}
