/*
 * Loading takes a message, a bool-returning work function, and optional completion and exception
 * callbacks.
 */
using System;
namespace Quabevo.Core.ViewModelComponent.Interfaces
{
    public interface ILoading
    {
        void Loading(string msg, Func<bool> func, Action actionCompleted = null, Action<System.Exception> actionNoCompleted=null);
    }
}
