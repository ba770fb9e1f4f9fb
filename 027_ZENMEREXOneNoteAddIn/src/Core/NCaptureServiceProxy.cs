/*
 * Asks a remote update service over HTTP whether a newer product version exists and turns the JSON
 * answer into an UpdateResponse. RestClient instances come from an IRestClientFactory: the
 * parameterless constructor uses the proxy itself as that factory, while the other constructor
 * lets the caller supply one.
 */
using System;
using System.Net;
using Hammock;
using Newtonsoft.Json;
using ZENMEREX.OneNote.AddIn.Core.DTO;


namespace ZENMEREX.OneNote.AddIn.Core
{
    public class NCaptureServiceProxy : INCaptureServiceProxy, IRestClientFactory
    {
        private IRestClientFactory myClientFactory;


        public NCaptureServiceProxy()
        {
            myClientFactory = this;
        }


        public NCaptureServiceProxy(IRestClientFactory aClientFactory)
        {
            myClientFactory = aClientFactory;
        }


        /// <summary>
        /// There are three outcomes: null for any status other than 200 OK, an empty UpdateResponse
        /// for 200 with no body, and the deserialized object otherwise. For example, arguments "P",
        /// "1.0", "en", 2 request path /findproductupdateonplatform/P/1.0/en/2 with a 20-second
        /// timeout.
        /// </summary>
        public UpdateResponse FindProductUpdate(string aProductId, string aVersion, string aLanguageId,
                                                int aPlatformId)
        {
            var restClient = myClientFactory.CreateClient();

            UpdateResponse theUpdateResponse = null;

            restClient.Authority = GetServiceURL();
            var request = new RestRequest
                        {
                            Path =
                                String.Format("/findproductupdateonplatform/{0}/{1}/{2}/{3}", aProductId, aVersion, aLanguageId, aPlatformId)
                        };


            restClient.UserAgent = "OneNote";
            restClient.Timeout = TimeSpan.FromSeconds(20);


            var response = restClient.Request(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                if (!String.IsNullOrEmpty(response.Content))
                {
                    theUpdateResponse =
                        JsonConvert.DeserializeObject(response.Content, typeof (UpdateResponse)) as UpdateResponse;
                }
                else
                {
                    theUpdateResponse = new UpdateResponse();
                }
            }


            return theUpdateResponse;
        }


        private string GetServiceURL()
        {
            return "https://ncaptureservice.example/";
        }


        public RestClient CreateClient()
        {
            return new RestClient();
        }
    }
}
