/*
 * Lists the login states: a default, an in-progress state, and several error or input outcomes.
 */
namespace Quabevo.View.Home.Specific
{
    public enum LoginStatusEnum
    {
        Defalut,
        LoggingIn,
        PasswordError,
        NetworkError,
        DeleteError,
        DisableError,
        InputNull,
        InputChs,
    }
}
