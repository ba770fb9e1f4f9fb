using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
    public class LoginHelper
    {
        public const int LOGON32_LOGON_INTERACTIVE = 2;
        public const int LOGON32_LOGON_SERVICE = 5;
        public const int LOGON32_LOGON_NEW_CREDENTIALS = 9;
        public const int LOGON32_PROVIDER_DEFAULT = 0;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool LogonUser(string anUsername, string aDomain, string aPassword, int aLogonType, int aLogonProvider, out SafeTokenHandle aToken);

        public static SafeTokenHandle GetUserToken(String anAccountName, String aPassword)
        {
            int i = anAccountName.IndexOf('\\');
            string accountDomain = anAccountName.Substring (0, i);
            string username = anAccountName.Substring (i + 1, anAccountName.Length -i - 1);
                
            SafeTokenHandle safeTokenHandle;

            string domain = Environment.UserDomainName;

            // An account in this process's own user domain gets an interactive logon. Any other
            // domain gets a new-credentials logon, whose token uses the given credentials only for
            // outgoing network access.
            if (accountDomain.Equals(domain, StringComparison.CurrentCultureIgnoreCase))
            {
                LogonUser(username, accountDomain, aPassword, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out safeTokenHandle);
            }
            else
            {
                LogonUser(username, accountDomain, aPassword, LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_DEFAULT, out safeTokenHandle);
            }

            return safeTokenHandle;
        }
    }
}
