using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service.Interface;
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Data.Service
{
    public static class Cache
    {
        public static void Init()
        {
            CacheConfig.Init();
        }

        /// <summary>
        /// 后台加载缓存数据
        /// </summary>
        public static void BackGroundLoad()
        {
            // Loads every cache off the UI thread, in the map's order.
            WpfTask.FactoryStartNew(() =>
                                        {
                                            foreach (var manager in CacheConfig.MangerMap)
                                            {
                                                try
                                                {
                                                    manager.Value.Load();
                                                }
                                                catch (System.Exception)
                                                {
                                                    // A cache that fails to load stays unloaded;
                                                    // the others still load.
                                                }
                                            }

                                            // Editing is allowed only after every cache has had
                                            // its load attempted. The wait handle releases code
                                            // that blocks on it.
                                            SysHelper.Canmodify = true;

                                            //通知其他程序可以进入了
                                            SysHelper.canmodifyWaitHanlder.Set();
                                        });
        }
    }
}
