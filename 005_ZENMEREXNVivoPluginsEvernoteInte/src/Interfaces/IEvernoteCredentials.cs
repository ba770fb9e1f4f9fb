/*
 * Credentials contract: a username and an OAuth token, both settable.
 */
namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.Interfaces
{
    public interface IEvernoteCredentials
    {
        string Username { get; set; }
        IEvernoteOAuthToken OAuthToken { get; set; }
    }
}
