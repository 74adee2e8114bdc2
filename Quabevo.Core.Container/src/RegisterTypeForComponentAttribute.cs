using System;

namespace Quabevo.Core.Container.Attributes
{
    /// <summary>
    /// Names the component a class is registered under and the service it offers. ClassFactory's
    /// RegisterAssemblies does not read it: every scanned class is registered as itself and its
    /// interfaces.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterTypeForComponentAttribute : Attribute
    {
        public RegisterTypeForComponentAttribute(string componentName, Type serviceType)
        {
            ComponentName = componentName;
            ServiceType = serviceType;
        }

        public string ComponentName { get; private set; }

        public Type ServiceType { get; private set; }
    }
}
