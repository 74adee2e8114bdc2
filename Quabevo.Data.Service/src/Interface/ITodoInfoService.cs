using System.Collections.Generic;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Home;
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Data.Service.Interface
{
    using EntityType=TodoInfo;
    
    public interface ITodoInfoService : ICommonHandler<EntityType>
    {
        void RefreshTodoInfoList();
        IList<EntityType> GetViewList();
        void IgnoreRemind(EntityType info);
        /// <summary>
        /// 全部单据都确认了(不再提示了)
        /// </summary>
        void IgnoreRemindAll(IList<ITodoBillInfo> TodoBillInfos);
        /// <summary>
        /// 查看是否有检查库存的数据，有的话返回需要检查的日期，否则返回空
        /// </summary>
        System.DateTime? GetCheckWarehouseData();
        /// <summary>
        /// Overloads IgnoreRemindAll on the list's element type, so passing a bare null is
        /// ambiguous and will not compile without a cast.
        /// </summary>
        void IgnoreRemindAll(IList<EntityType> todoInfos);
        void Save(EntityType item);
    }

}
