namespace Quabevo.Core.AOP
{
    /// <summary>
    /// Put on a service class to have its calls through its interfaces logged (method name and
    /// elapsed time) by the AOPBaseAttribute interceptor when RegisterAssemblies runs with AOP on.
    /// </summary>
    public class LogInceptionApplyAttribute : AOPInterfaceAttribute
    {
        public LogInceptionApplyAttribute()
        {
        }
    }
}
