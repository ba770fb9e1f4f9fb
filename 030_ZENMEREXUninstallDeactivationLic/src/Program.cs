/*
 * Deactivates the installed product's license during uninstall: it reads the current and full keys
 * from the registry, marks the license deactivated there, rewrites the web activation address in
 * the executable's configuration, then asks the web service to deactivate the full key; any
 * exception ends the run silently.
 */
using ZENMEREX.License;
using ZENMEREX.NVivo.Common.Business.Activation;
using ZENMEREX.NVivo.Common.Business.Services;
using System;
using System.Configuration;
using System.Net;

namespace ZENMEREX.Uninstall.DeactivationLicense
{
    public class Program
    {
        public static void Main(string[] args)
        {
            try
            {
                var currentLicenseKey = RegistryService.GetCurrentLicenseKey(ApplicationService.ProductCode, ApplicationService.ApplicationMajorVersion);
                // The full key is looked up from the current key before the registry deactivation;
                // the full key is what the web call sends.
                var fullLicenseKey = RegistryService.GetFullLicenseKey(ApplicationService.ProductCode, ApplicationService.ApplicationMajorVersion, currentLicenseKey);

                RegistryService.DeactivateLicense(ApplicationService.ProductCode, ApplicationService.ApplicationMajorVersion, currentLicenseKey);

                IActivationProxy activationProxy = new ActivationProxy();

                var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None );
                // If this setting is missing, the indexer yields null and the resulting exception
                // is swallowed by the empty catch.
                configuration.AppSettings.Settings["QWebActivationServiceUrl"].Value = "https://activation.example/WebService/ActivationService.asmx";
                configuration.Save(ConfigurationSaveMode.Full, true);
                // Refreshing drops the cached appSettings so the saved address is read from disk.
                ConfigurationManager.RefreshSection("appSettings");

                string sResultDescription = null;
                string sError = null;
                DateTime dtActivated = default(DateTime);

                // No credentials are passed, and the returned description, error and date are
                // never read.
                activationProxy.DeactivateByInternet(fullLicenseKey, (NetworkCredential)null, ref sResultDescription, ref sError, ref dtActivated);
            }
            catch
            {
            }
        }
    }
}
