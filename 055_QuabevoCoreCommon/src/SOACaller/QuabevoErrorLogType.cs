namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// Part of the client an error report comes from.
    /// </summary>
    public enum QuabevoErrorLogType
    {
        MainProgram,
        // Startup configuration and the local print settings.
        StartConfig
    }
}
