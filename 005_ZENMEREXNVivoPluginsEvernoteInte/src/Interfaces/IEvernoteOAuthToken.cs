/*
 * Token contract exposing the access token, user id, shard, URL prefix, note store URL and expiry,
 * all settable.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.Interfaces
{
    public interface IEvernoteOAuthToken
    {
        string AccessToken { get; set; }
        string UserId { get; set; }
        string Shard { get; set; }
        string WebApiUrlPrefix { get; set; }
        string NoteStorUrl { get; set; }
        DateTime Expiration { get; set; }
    }
}
