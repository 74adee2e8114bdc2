/*
 * Loads and saves the user's client settings as one XML document through XmlSerializer. LoadData
 * never throws: a missing file or any failure while reading gives a new instance that carries the
 * property initializer values. SaveData creates the folder when needed and overwrites the whole
 * file with every public read-write property. XmlSerializer builds the object through the default
 * constructor before it reads elements, so a setting that an older file lacks keeps its
 * initializer value, such as 1000 for a first-load count.
 */
namespace Quabevo.Core.ViewModelComponent.Special
{
    using System;
    using System.IO;
    using Quabevo.Core.Common.SOACaller;

    /// <summary>
    /// The user's client settings (first-load page sizes, guide and warning flags, backup and
    /// share settings), kept as XML in AppSetting.xml under UrlHelper.DocumentPath. Built here,
    /// below Quabevo.Data.Service and Quabevo.Core.ViewModelComponent, because both read it.
    /// XmlSerializer fills only public properties that have both get and set.
    /// </summary>
    public class AppSetting
    {
        /// <summary>
        /// string.Format joins the two parts with no separator, so the file lands inside the folder
        /// only when DocumentPath ends with one. The path is fixed when the type is first used.
        /// </summary>
        private static readonly string AppSettingPath = string.Format("{0}{1}", UrlHelper.DocumentPath, "AppSetting.xml");

        /// <summary>
        /// Reads the settings file under the documents folder.
        /// </summary>
        public static AppSetting LoadData()
        {
            return LoadData(AppSettingPath);
        }

        /// <summary>
        /// A missing file or any read or parse error gives the defaults.
        /// </summary>
        public static AppSetting LoadData(string file)
        {
            // Checked first so a first run, which has no file yet, returns defaults without
            // raising and catching an exception.
            if (!File.Exists(file))
            {
                return new AppSetting();
            }
            try
            {
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(AppSetting));
                using (var sr = new StreamReader(file))
                {
                    // The as-cast and the ?? fallback make sure a null result still becomes a
                    // default instance, so callers never get null.
                    return xmlSerializer.Deserialize(sr) as AppSetting ?? new AppSetting();
                }
            }
            catch (Exception)
            {
                // Malformed XML or a locked file ends here. The saved values are then replaced in
                // memory by defaults, and the next SaveData writes those defaults over the file.
                return new AppSetting();
            }
        }

        /// <summary>
        /// Writes every setting back to the settings file under the documents folder.
        /// </summary>
        public void SaveData()
        {
            SaveData(AppSettingPath);
        }

        public void SaveData(string file)
        {
            // GetDirectoryName gives an empty string for a bare file name and null for a root
            // path. The check skips both, and a bare name is then written relative to the current
            // directory.
            var dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(AppSetting));
            // A StreamWriter opened on a path truncates an existing file, so nothing from the
            // previous content survives.
            using (var sw = new StreamWriter(file))
            {
                xmlSerializer.Serialize(sw, this);
            }
        }

        #region 首次加载数量 (the list services fetch this many rows per first page, like their 1000 default)

        /// <summary>
        /// A new or unreadable settings file gives every first-load count 1000, and a count stays
        /// 1000 until a saved file supplies another value.
        /// </summary>
        public int CheckWarehouseFirstLoadCount { get; set; } = 1000;
        public int ContractFirstLoadCount { get; set; } = 1000;
        public int EnterwarehouseFirstLoadCount { get; set; } = 1000;
        public int InquireFirstLoadCount { get; set; } = 1000;
        public int InvoiceFirstLoadCount { get; set; } = 1000;
        public int OutwarehouseFirstLoadCount { get; set; } = 1000;
        public int PaymentFirstLoadCount { get; set; } = 1000;
        public int ProductFirstLoadCount { get; set; } = 1000;
        public int PurchaseOrderFirstLoadCount { get; set; } = 1000;
        public int PurchaseRequisitionFirstLoadCount { get; set; } = 1000;
        public int QuoteFirstLoadCount { get; set; } = 1000;
        public int ReceiverFirstLoadCount { get; set; } = 1000;
        public int ReturnedFirstLoadCount { get; set; } = 1000;
        public int SaleOrderFirstLoadCount { get; set; } = 1000;
        public int SupplierFirstLoadCount { get; set; } = 1000;

        #endregion

        #region 引导 (a guide shows until its flag is set; ScreenViewModel.GuideKnown sets them by name)

        public bool AvailableStoreRoomGuideKnown { get; set; }
        public bool CompareQuotaionGuideKnown { get; set; }
        public bool CopyOrderInReceiveGuideKnown { get; set; }
        public bool HelpGuideKnown { get; set; }
        public bool NewInvoiceGuideKnown { get; set; }
        public bool NewPaymentrecordGuideKnown { get; set; }
        public bool NewReceiveGuideKnown { get; set; }
        public bool ReturnedMergedGuideKnown { get; set; }
        public bool SetCommonReportGuideKnown { get; set; }
        public bool SetDefaultTemplateGuideKnown { get; set; }
        /// <summary>
        /// A counter rather than a flag. It starts at 0 and changes only when callers set it.
        /// </summary>
        public int WelcomeWinViewShowCount { get; set; }

        #endregion

        #region 提示与选项

        public bool AutoLogin { get; set; }
        public bool CloseAppDirectly { get; set; }
        /// <summary>
        /// WarnCloseApp is the only option in this group that starts as true; every other flag
        /// starts false.
        /// </summary>
        public bool WarnCloseApp { get; set; } = true;
        public bool NoBackupReminder { get; set; }
        /// <summary>
        /// Holds DateTime.MinValue until it is set, which is the value a new or default settings
        /// object carries.
        /// </summary>
        public DateTime LastRemindMonth { get; set; }
        public string AutoBackupFolder { get; set; }
        public bool NoWarnCantWrite { get; set; }
        public bool NoWarnNotEnoughSpace { get; set; }
        public bool InvoiceNotWarnAgain { get; set; }
        public bool PaymentrecordNotWarnAgain { get; set; }
        public bool DetilCustomerNewAgain { get; set; }
        public bool ScreenContinueNew { get; set; }
        public bool ReCalcWarehouse { get; set; }
        public bool ReceiverNeedEnterWarehouse { get; set; }

        /// <summary>
        /// 询价单报价的下载间隔（分钟）；0 表示未设置，调用方按 30 分钟处理。
        /// </summary>
        public int RequestQuoteInterval { get; set; }

        #endregion

        #region 分享图片

        /// <summary>
        /// These strings stay null until set. XmlSerializer writes no element for a null string, so
        /// after a reload such a setting is still null.
        /// </summary>
        public string QQZonePic1 { get; set; }
        public string QQZonePic2 { get; set; }
        public string QQZonePic3 { get; set; }
        public string QQZonePic4 { get; set; }
        public string WeiboPic { get; set; }

        #endregion
    }
}
