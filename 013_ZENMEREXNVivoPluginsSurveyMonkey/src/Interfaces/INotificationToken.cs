/*
 * Defines what a plugin call reports back through: it asks whether cancellation is pending and
 * reports progress, and it can set HTTP status, API error, authentication outcome and restrictions
 * on the token for the caller to read.
 */
using System.Net;
using ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core.DTO;

namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core.Interfaces
{
    public interface INotificationToken
    {
        bool CancellationPending { get; }
        HttpStatusCode StatusCode { get; set; }
        string StatusDescription { get; set; }
        SurveyMonkeyApiError ErrorCode { get; set; }
        string ErrorMessage { get; set; }
        AuthenticationStatus AuthenticationStatus { get; set; }
        Restriction[] Restrictions { get; set; }
        void ReportProgress(int aPercentComplete, int aTotalRows);
    }
}
