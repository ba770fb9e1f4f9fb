/*
 * Pairs a username with an OAuth token, either of which may be null. ReadCredentials uses the
 * parameterless constructor and sets the properties afterwards; the other constructor sets both at
 * once.
 */
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.Interfaces;

namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core
{
    [System.Serializable]
    public class EvernoteCredentials : IEvernoteCredentials
    {
        #region constructors

        public EvernoteCredentials()
        {
        }

        public EvernoteCredentials(string aUsername, IEvernoteOAuthToken anOAuthToken)
        {
            Username = aUsername;
            OAuthToken = anOAuthToken;
        }

        #endregion

        #region properties

        public string Username { get; set; }
        public IEvernoteOAuthToken OAuthToken { get; set; }

        #endregion
    }
}
