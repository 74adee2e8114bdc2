/*
 * Declares a screen view model contract that takes a URL string and a callback that receives a
 * string.
 */
using System;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Infrastructure
{
    public interface IOutOfVisitingFrequencyViewModel : IScreenViewModel
    {
        void SetConfirmAction(string url, Action<string> action);
    }
}
