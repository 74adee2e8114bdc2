namespace Quabevo.Core.Container
{
    /// <summary>
    /// Lifetime an <see cref="ImplementsAttribute"/> asks for.
    /// </summary>
    public enum LifeTime
    {
        /// <summary>
        /// One shared instance.
        /// </summary>
        Singleton
    }
}
