/*
 * Service for to-do reminders, backed by ITodoInfoRepository. RefreshTodoInfoList rebuilds the
 * list from the order-day count and the next stock-check date, both read through IMixParamService.
 * Save and the ignore operations each run inside a UnitOfWork whose Complete is the last step. An
 * exception from a repository call therefore leaves the unit disposed without being completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Home;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service.Interface;

namespace Quabevo.Data.Service
{
    public class TodoInfoService : ITodoInfoService, ICommonHandler<TodoInfo>
    {
        #region 属性成员，构造器

        #region repository

        public ICommonParamRepository CommonParamRepository;
        public ITodoInfoRepository TodoInfoRepository;
        public IMixParamRepository MixParamRepository;

        #endregion

        #region service

        private IMixParamService _mixService;

        #endregion

        /// <summary>
        /// 构造器
        /// </summary>
        public TodoInfoService(ICommonParamRepository _commonParamRepository, ITodoInfoRepository _todoInfoRepository,
                               IMixParamRepository _mixParamRepository, IMixParamService mixService)
        {
            CommonParamRepository = _commonParamRepository;
            TodoInfoRepository = _todoInfoRepository;
            MixParamRepository = _mixParamRepository;
            _mixService = mixService;
        }

        #endregion

        #region ITodoInfoService 成员
        public void RefreshTodoInfoList()
        {
            // Order-day count from the mix service, which is 3 when none is saved.
            var enableDaysAgo = _mixService.GetOrderDay();
            // The check date is null when no check-warehouse setting is saved.
            TodoInfoRepository.RefreshTodoInfoList(GetCheckWarehouseData(), enableDaysAgo);
        }

        #endregion

        #region ICommonHandler<TodoInfo> 成员

        /// <summary>
        /// A positive Id updates the row (a set IsDeleted is saved with it), any other Id inserts
        /// one. A null item is ignored.
        /// </summary>
        public void Save(TodoInfo item)
        {
            if (item == null) return;
            using (var unitOfWork = new UnitOfWork())
            {
                if (item.Id > 0)
                {
                    TodoInfoRepository.Modify(item);
                }
                else
                {
                    TodoInfoRepository.Add(item);
                }
                unitOfWork.Complete();
            }
        }

        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return TodoInfoRepository.GetRowCount(IsincludeDeleted);
        }

        #endregion

        public TodoInfo GetMirror(TodoInfo item, bool IsRelatedDataInclude = true)
        {
            // Related data is always requested from the repository, whatever IsRelatedDataInclude
            // says.
            return TodoInfoRepository.GetMirror(item, true);
        }

        /// <summary>
        /// A reminder has no related data, so the entity comes back as given.
        /// </summary>
        public TodoInfo GetRelativeEntity(TodoInfo Entity)
        {
            return Entity;
        }

        public DateTime? GetCheckWarehouseData()
        {
            var checkWareSetting = _mixService.GetCheckWareSetting();
            if (checkWareSetting == null) return null;
            // The next check date is recomputed from the saved setting on each call.
            checkWareSetting.CalcNextCheckDate();
            return checkWareSetting.NextCheckDate;
        }

        public IList<TodoInfo> GetViewList()
        {
            return TodoInfoRepository.GetViewList();
        }

        public void IgnoreRemind(TodoInfo info)
        {
                // The unit of work is opened and completed even for a null info, in which case no
                // repository call is made.
                using (var unitOfWork = new UnitOfWork())
                {
                    if (info != null)
                    {
                        TodoInfoRepository.IgnoreRemind(info);
                    }
                    
                    unitOfWork.Complete();
                }
        }

        public void IgnoreRemindAll(IList<ITodoBillInfo> TodoBillInfos)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                foreach (var item in TodoBillInfos.Where(info => info != null))
                {
                    TodoInfoRepository.IgnoreRemind(item.TodoInfo);
                }
                
                unitOfWork.Complete();
            }
        }

        public void IgnoreRemindAll(IList<TodoInfo> todoInfos)
        {
            // A null list returns before any unit of work is opened; null items inside the list
            // are skipped.
            if (todoInfos == null) return;
                using (var unitOfWork = new UnitOfWork())
                {
                    foreach (var item in todoInfos.Where(info => info != null))
                    {
                        TodoInfoRepository.IgnoreRemind(item);
                    }
                    
                    unitOfWork.Complete();
                }
        }
    }
}
