/*
 * Declares a WCF service contract through which a client drives a separate host process: loading
 * it with a license string and data path, submitting text, querying sentiment, details, themes and
 * markup, and shutting it down.
 */
using System.Collections.Generic;
using System.ServiceModel;

using Lexalytics;

namespace ZENMEREX.NVivo.SalienceHost.Interface
{
    [ServiceContract]
    public interface ISalienceHost
    {
        [OperationContract]
        void LoadWithLicenseString(string sLicenseString, string sDataPath);

        [OperationContract]
        bool PrepareText(string sText);

        /// <summary>
        /// C# fills in the empty-string default at the caller's compile time, so WCF clients
        /// generated from service metadata must pass the id explicitly.
        /// </summary>
        [OperationContract]
        SalienceSentiment GetDocumentSentiment(bool bUseChains, string id = "");

        [OperationContract]
        SalienceDocumentDetails GetDocumentDetails(string id = "");

        [OperationContract]
        List<SalienceTheme> GetDocumentThemes(string id = "");

        [OperationContract]
        SalienceDocument GetSentimentMarkup();

        [OperationContract]
        void ShutDown();
    }
}
