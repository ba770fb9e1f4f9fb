/*
 * Tests deactivation at uninstall in two ways. The first runs the
 * ZENMEREX.Uninstall.DeactivationLicense program against the product key under HKLM, once with the
 * key absent and once with a current licence whose Activated value is 1. The second calls
 * ActivationProxy.DeactivateByInternet from a separate AppDomain against a local HttpListener.
 * That listener answers one request with a SOAP refusal and keeps the request body for checking.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Win32;
using Xunit;
using ZENMEREX.NVivo.Common.Business.Activation;

namespace Tests
{
    // 030: deactivates the suite's licence at uninstall, in the registry and then with the activation service.
    public class DeactivationLicenseTests
    {
        const string Product = @"SOFTWARE\ZENMEREX\Suite\1";
        const string MadeUpKey = "MADE-UP-TEST-VALUE"; // no licence key: a made-up value for the registry

        static int FreePort()
        {
            // Binding to port 0 lets the system pick an unused port. The port is read and the
            // listener stopped, so the HttpListener can bind it later.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void MarksTheStoredLicenceDeactivatedAndChangesNothingWithoutOne()
        {
            // With false, DeleteSubKeyTree does not throw when the key is absent, so each run
            // starts with no stored licence.
            Registry.LocalMachine.DeleteSubKeyTree(Product, false);
            try
            {
                Assert.Equal(0, ProgramRunner.Run("ZENMEREX.Uninstall.DeactivationLicense").ExitCode);
                // With no product key the program must still exit 0 and must not create the key.
                Assert.Null(Registry.LocalMachine.OpenSubKey(Product));

                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Product))
                    key.SetValue("CurrentLicenseKey", MadeUpKey);
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Product + @"\Licenses\" + MadeUpKey))
                    key.SetValue("Activated", 1, RegistryValueKind.DWord);
                Assert.Equal(0, ProgramRunner.Run("ZENMEREX.Uninstall.DeactivationLicense").ExitCode);
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Product + @"\Licenses\" + MadeUpKey))
                    Assert.Equal(0, key.GetValue("Activated"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(Product, false);
            }
        }

        // Calls the proxy in a domain whose config file holds the service's address.
        public class Caller : MarshalByRefObject
        {
            public string[] Deactivate(string fullLicenseKey)
            {
                string description = null, error = null;
                DateTime activated = default(DateTime);
                // The second argument is passed as null. The three ref values carry the service's
                // answer back, but only description and error are returned across the domain.
                new ActivationProxy().DeactivateByInternet(fullLicenseKey, null, ref description, ref error, ref activated);
                return new[] { description, error };
            }
        }

        [Fact]
        public void TheServicesRefusalComesBack()
        {
            int port = FreePort();
            string config = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            File.WriteAllText(config, "<configuration><appSettings><add key=\"QWebActivationServiceUrl\" value=\"http://127.0.0.1:" + port + "/ActivationService.asmx\" /></appSettings></configuration>");
            AppDomain domain = AppDomain.CreateDomain("activation", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            using (var service = new HttpListener())
            {
                // The licence server's stand-in: it refuses.
                service.Prefixes.Add("http://127.0.0.1:" + port + "/");
                service.Start();
                string request = null;
                // The continuation runs when the first request arrives and serves only that one.
                // It sets request, which is why request is read only after answer.Wait().
                var answer = service.GetContextAsync().ContinueWith(context =>
                {
                    request = new StreamReader(context.Result.Request.InputStream).ReadToEnd();
                    byte[] body = Encoding.UTF8.GetBytes("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                        "<DeactivateByInternetResponse xmlns=\"http://tempuri.org/\"><resultDescription>Not deactivated</resultDescription>" +
                        "<error>Refused</error><activated>0001-01-01T00:00:00</activated></DeactivateByInternetResponse></soap:Body></soap:Envelope>");
                    context.Result.Response.ContentType = "text/xml; charset=utf-8";
                    context.Result.Response.OutputStream.Write(body, 0, body.Length);
                    context.Result.Response.Close();
                });
                try
                {
                    // Because Caller derives from MarshalByRefObject, this yields a proxy, and
                    // Deactivate runs inside the new domain with its config file.
                    var caller = (Caller)domain.CreateInstanceAndUnwrap(typeof(Caller).Assembly.FullName, typeof(Caller).FullName);
                    Assert.Equal(new[] { "Not deactivated", "Refused" }, caller.Deactivate("Suite-1-" + MadeUpKey));
                    answer.Wait();
                    // The body must carry the key, exactly as passed in, inside a licenseKey
                    // element.
                    Assert.Contains("<licenseKey>Suite-1-" + MadeUpKey + "</licenseKey>", request);
                }
                finally
                {
                    // Unloading the domain and deleting the config happen even when an assertion
                    // fails; the listener is disposed by the using block.
                    AppDomain.Unload(domain);
                    File.Delete(config);
                }
            }
        }
    }
}
