/*
 * Passes reads and saves of the stored login straight to the login repository, adding no caching,
 * checks or changes of its own.
 */
using Quabevo.Data.Entity;
using Quabevo.Data.Reposiory;

namespace Quabevo.Data.Service
{
    public class LoginInfoService : ILoginInfoService
    {
        private readonly ILoginInfoRepository _loginInfoRepository;

        public LoginInfoService(ILoginInfoRepository loginInfoRepository)
        {
            _loginInfoRepository = loginInfoRepository;
        }

        public LoginInfo GetLoginInfo()
        {
            return _loginInfoRepository.GetLoginInfo();
        }

        public void Save(LoginInfo info)
        {
            _loginInfoRepository.Save(info);
        }
    }
}
