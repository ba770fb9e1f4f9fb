/*
 * Saves an OAuth token and a user name through CredentialStorageService. It reads them back with a
 * new instance, showing they outlive the object that saved them, then deletes them and checks that
 * a new instance finds nothing.
 */
using System;
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core;
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.Interfaces;

namespace Examples
{
    // 005: the note service's credentials stored encrypted, read back by a fresh store, then deleted.
    static class Example005
    {
        public static int Run(string[] args)
        {
            var token = new EvernoteOAuthToken { AccessToken = "example-access-token", UserId = "42", Expiration = DateTime.UtcNow.AddDays(1) };
            ICredentialStorageService store = new CredentialStorageService();
            // The user name comes from the first argument when one is given; the token expires one
            // day after the current UTC time.
            store.Credentials = new EvernoteCredentials(args.Length > 0 ? args[0] : "example.user", token);
            store.Save();
            Console.WriteLine("saved for {0}", store.Credentials.Username);

            IEvernoteCredentials read = new CredentialStorageService().Credentials;
            Console.WriteLine("read back: {0}, token {1}", read.Username, read.OAuthToken.AccessToken);

            store.DeleteCredentials();
            Console.WriteLine("after delete: {0}", new CredentialStorageService().Credentials == null ? "nothing stored" : "still stored");
            return 0;
        }
    }
}
