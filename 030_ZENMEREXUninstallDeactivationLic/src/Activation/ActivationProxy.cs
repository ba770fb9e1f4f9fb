/*
 * Deactivates a licence over the internet. ActivationProxy reads the service address from
 * configuration, creates an ActivationService SOAP client, attaches the caller's credential when
 * there is one, and forwards the call. The client sends the key together with the current values
 * of the three ref arguments. It then overwrites those arguments with the three values in the
 * response, so callers read the outcome through the refs.
 */
using System;
using System.Configuration;
using System.Net;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace ZENMEREX.NVivo.Common.Business.Activation
{
    // Calls the activation web service at the address in the appSetting QWebActivationServiceUrl.
    public class ActivationProxy : IActivationProxy
    {
        public void DeactivateByInternet(string fullLicenseKey, NetworkCredential credential, ref string resultDescription, ref string error, ref DateTime activated)
        {
            // The address is read again on every call; AppSettings gives null when the setting is
            // missing.
            string url = ConfigurationManager.AppSettings["QWebActivationServiceUrl"];
            using (var service = new ActivationService { Url = url })
            {
                // With no credential, the client's Credentials property is left as it is.
                if (credential != null)
                {
                    service.Credentials = credential;
                }
                service.DeactivateByInternet(fullLicenseKey, ref resultDescription, ref error, ref activated);
            }
        }
    }

    // The activation web service's SOAP client.
    [WebServiceBinding(Name = "ActivationServiceSoap", Namespace = ActivationService.Namespace)]
    public class ActivationService : SoapHttpClientProtocol
    {
        const string Namespace = "http://tempuri.org/";

        [SoapDocumentMethod(Namespace + "DeactivateByInternet", RequestNamespace = Namespace, ResponseNamespace = Namespace,
            Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void DeactivateByInternet(string licenseKey, ref string resultDescription, ref string error, ref DateTime activated)
        {
            // Invoke returns the response values in order. The casts take result description,
            // error and activation time in that order, and throw if a value has another type.
            object[] results = Invoke("DeactivateByInternet", new object[] { licenseKey, resultDescription, error, activated });
            resultDescription = (string)results[0];
            error = (string)results[1];
            activated = (DateTime)results[2];
        }
    }
}
