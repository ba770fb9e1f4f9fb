using System;
using Microsoft.Win32;

namespace ZENMEREX.License
{
    // The suite's licence as stored in the registry:
    //   HKLM\SOFTWARE\ZENMEREX\<product code>\<major version>        CurrentLicenseKey = <licence key>
    //   HKLM\SOFTWARE\ZENMEREX\<product code>\<major version>\Licenses\<licence key>   Activated = 1 or 0
    public static class RegistryService
    {
        static string ProductKey(string productCode, int majorVersion)
        {
            return $@"SOFTWARE\ZENMEREX\{productCode}\{majorVersion}";
        }

        public static string GetCurrentLicenseKey(string productCode, int majorVersion)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ProductKey(productCode, majorVersion)))
            {
                var licenseKey = key?.GetValue("CurrentLicenseKey") as string;
                if (string.IsNullOrEmpty(licenseKey))
                {
                    throw new InvalidOperationException("No licence key is stored for " + productCode + " " + majorVersion + ".");
                }
                return licenseKey;
            }
        }

        // The key as the activation service knows it: product code and major version before the licence key.
        public static string GetFullLicenseKey(string productCode, int majorVersion, string licenseKey)
        {
            return $"{productCode}-{majorVersion}-{licenseKey}";
        }

        public static void DeactivateLicense(string productCode, int majorVersion, string licenseKey)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ProductKey(productCode, majorVersion) + @"\Licenses\" + licenseKey))
            {
                key.SetValue("Activated", 0, RegistryValueKind.DWord);
            }
        }
    }
}
