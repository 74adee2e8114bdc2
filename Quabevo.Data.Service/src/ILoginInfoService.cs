using Quabevo.Data.Entity;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// The sign-in kept on this computer (the LGN file).
    /// </summary>
    public interface ILoginInfoService
    {
        /// <summary>
        /// Null when nothing is kept or the file cannot be read.
        /// </summary>
        LoginInfo GetLoginInfo();

        void Save(LoginInfo info);
    }
}
