// Stand-in for the REST client library (Hammock): RestClient sends a RestRequest (GET of Authority
// joined to Path) over HttpWebRequest and hands back the status and body as a RestResponse; a request
// that gets no answer at all comes back with status 0.
using System;
using System.IO;
using System.Net;

namespace Hammock
{
    public class RestClient
    {
        public string Authority { get; set; }

        public string UserAgent { get; set; }

        public TimeSpan? Timeout { get; set; }

        public virtual RestResponse Request(RestRequest aRequest)
        {
            var request = (HttpWebRequest)WebRequest.Create(Authority.TrimEnd('/') + "/" + aRequest.Path.TrimStart('/'));
            request.UserAgent = UserAgent;
            if (Timeout.HasValue)
            {
                request.Timeout = (int)Timeout.Value.TotalMilliseconds;
            }
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return Read(response);
                }
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                using (var response = (HttpWebResponse)e.Response)
                {
                    return Read(response);
                }
            }
            catch (WebException)
            {
                return new RestResponse();
            }
        }

        private static RestResponse Read(HttpWebResponse aResponse)
        {
            using (var reader = new StreamReader(aResponse.GetResponseStream()))
            {
                return new RestResponse { StatusCode = aResponse.StatusCode, Content = reader.ReadToEnd() };
            }
        }
    }

    public class RestRequest
    {
        public string Path { get; set; }
    }

    public class RestResponse
    {
        public HttpStatusCode StatusCode { get; set; }

        public string Content { get; set; }
    }
}
