/*
 * Lists the three outcomes an authentication attempt can record on a notification token.
 */
namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core
{
    public enum AuthenticationStatus
    {
        Success,
        Cancelled,
        Denied
    }
}
