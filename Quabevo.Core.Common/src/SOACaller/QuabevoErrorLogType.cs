namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// Part of the client an error report comes from.
    /// </summary>
    public enum QuabevoErrorLogType
    {
        MainProgram,
        // Startup configuration and the local print settings.
        StartConfig,
        // The local database.
        Db,
        // The QR code login.
        Qr,
        // A part of the program that failed to load.
        CanNotLoadAssembly,
        // Reported by the shell's bootstrapper.
        Sd
    }
}
