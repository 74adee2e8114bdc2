using System;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Infrastructure
{
    public interface ICommonParamDetailViewModel : IDetailViewModel
    {
        /// <summary>
        /// Opens the detail view for a new entry; the callback receives the result object.
        /// </summary>
        void LoadNew(Action<object> action);

        /// <summary>
        /// Opens the detail view for a new entry of the parameter kind T.
        /// </summary>
        void LoadNew<T>(Action<object> action) where T : CommonParam;

        /// <summary>
        /// Opens the detail view on an existing entry and reports the outcome through the callback.
        /// </summary>
        void LoadModify(CommonParam info,Action<object> action);
    }
}
