/*
 * Evaluation detail contract whose LoadNew starts a new record of type T, an EvaluationInfo, and
 * takes a callback.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using System;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.Home
{
    public interface IEvaluationDetailViewModel : IDetailViewModel
    {
        void LoadNew<T>(Action<object> action) where T : EvaluationInfo;
    }
}
