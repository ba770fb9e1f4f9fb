/*
 * Success is zero, three conditions use negative values and five use positive ones.
 */
namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core
{
    public enum SurveyMonkeyApiError
    {
        Success = 0,
        OverLimit = -1,
        NullResponse = -2,
        OverRate = -3,
        NotAuthenticated = 1,
        InvalidUser = 2,
        InvalidRequest = 3,
        UnknownUser = 4,
        SystemError = 5
    }
}
