/*
 * Data holder for the result of an update lookup, which NCaptureServiceProxy fills from JSON by
 * matching property names. The three text fields start as empty strings, so an instance built
 * without a response body reads as empty rather than null.
 */
namespace ZENMEREX.OneNote.AddIn.Core.DTO
{
    public class UpdateResponse
    {
        private ResponseEnum myResponseId;

        public ResponseEnum ResponseId
        {
            get { return myResponseId; }
            set { myResponseId = value; }
        }

        public string Description
        {
            get { return myDescription; }
            set { myDescription = value; }
        }

        public string URL
        {
            get { return myURL; }
            set { myURL = value; }
        }

        public string VersionId
        {
            get { return myVersionId; }
            set { myVersionId = value; }
        }

		private string myDescription = string.Empty;
        private string myURL = string.Empty;
        private string myVersionId = string.Empty;
    }
}
