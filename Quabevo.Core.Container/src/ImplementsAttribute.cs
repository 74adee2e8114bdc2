using System;

namespace Quabevo.Core.Container
{
    /// <summary>
    /// Names the service a class implements and the lifetime it asks for. ClassFactory's
    /// RegisterAssemblies does not read it: scanned classes get a new instance per resolve.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ImplementsAttribute : Attribute
    {
        public ImplementsAttribute(Type serviceType, LifeTime lifeTime)
        {
            ServiceType = serviceType;
            LifeTime = lifeTime;
        }

        public Type ServiceType { get; private set; }

        public LifeTime LifeTime { get; private set; }
    }
}
