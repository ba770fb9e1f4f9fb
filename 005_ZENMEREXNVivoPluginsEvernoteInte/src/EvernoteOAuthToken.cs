/*
 * Plain holder for the token fields; EncryptionService writes and reads them in the order declared
 * here, and the strings may be null.
 */
using System;
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.Interfaces;

namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core
{
    [Serializable]
    public class EvernoteOAuthToken : IEvernoteOAuthToken
    {
        #region properties

        public string AccessToken { get; set; }
        public string UserId { get; set; }
        public string Shard { get; set; }
        public string WebApiUrlPrefix { get; set; }
        public string NoteStorUrl { get; set; }
        public DateTime Expiration { get; set; }

        #endregion
    }
}
