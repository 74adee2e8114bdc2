using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Repository;

namespace Quabevo.View.Specific
{
    /// <summary>
    /// Brings the local portal categories (Sys_CoreCategoryCn) up to date: the categories changed
    /// since the newest local LAST_UPDATE_TIME are fetched and added or replaced. One instance
    /// for the program; the shell starts the update, publishing waits for it.
    /// </summary>
    public class CoreCategoryCnDownLoader
    {
        private static readonly CoreCategoryCnDownLoader _instance = new CoreCategoryCnDownLoader();

        private CoreCategoryCnDownLoader()
        {
        }

        public static CoreCategoryCnDownLoader GetCoreCategoryCnDownLoader()
        {
            return _instance;
        }

        /// <summary>
        /// True while an update is running.
        /// </summary>
        public bool CategoryNeedUpdate { get; private set; }

        /// <summary>
        /// Whether the last update succeeded.
        /// </summary>
        public bool CategoryUpdateOk { get; private set; }

        /// <summary>
        /// Called on the worker thread when an update has ended, with the categories received and
        /// whether it succeeded.
        /// </summary>
        public Action<IList<CoreCategoryCn>, bool> AfterCategoryHasUpdate { get; set; }

        public void BeginUpdateCoreCategory()
        {
            if (CategoryNeedUpdate) return;
            CategoryNeedUpdate = true;
            WpfTask.FactoryStartNew(UpdateCoreCategory);
        }

        private void UpdateCoreCategory()
        {
            IList<CoreCategoryCn> received = new List<CoreCategoryCn>();
            var isOk = false;
            try
            {
                var repository = ClassFactory.GetInstance<ICoreCategoryCnRepository>();
                var locals = repository.GetList().ToList();
                var lastUpdateTime = locals.Select(x => x.LAST_UPDATE_TIME).Where(x => !string.IsNullOrEmpty(x)).OrderByDescending(x => x).FirstOrDefault();

                var infos = QuabevoCoreCategoryCnRequestInfo.New(lastUpdateTime).Request<List<CoreCategoryCnInfo>>();
                if (infos != null)
                {
                    received = infos.Select(CoreCategoryCnInfo.ConvertBack).ToList();
                    foreach (var info in received)
                    {
                        if (locals.Any(x => x.REC_ID == info.REC_ID))
                            repository.MotifyInfo(info);
                        else
                            repository.AddInfo(info);
                    }
                    isOk = true;
                }
            }
            catch (Exception)
            {
                isOk = false;
            }

            CategoryUpdateOk = isOk;
            CategoryNeedUpdate = false;
            var after = AfterCategoryHasUpdate;
            if (after != null) after(received, isOk);
        }
    }
}
