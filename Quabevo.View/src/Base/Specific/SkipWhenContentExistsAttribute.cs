/*
 * Caliburn.Micro pre-processor attribute for methods. It returns false when the data context is a
 * ScreenViewModel whose ActiveItemControl already holds content, and true in every other case,
 * including when the context is not a ScreenViewModel.
 */
using System;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.View.Base.Specific
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class SkipWhenContentExistsAttribute : Attribute, Caliburn.Micro.IPreProcessorWithScreen
    {
        public bool Execute(object dataContext)
        {
            var viewModel = dataContext as ScreenViewModel;
            if (viewModel == null)
            {
                return true;
            }

            if (((viewModel.ActiveItemControl != null) && (viewModel.ActiveItemControl.Content != null)))
            {
                return false;
            }

            return true;
        }
    }
}
