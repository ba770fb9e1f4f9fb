/*
 * Attachment of a note with its data as a string, MIME type, dimensions and duration, the numbers
 * defaulting to zero when unset; ToString prints every field except Id.
 */
using System.Text;

namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO
{
    public class Resource
    {
        #region public methods
        public string Id { get; set; }
        public string Data { get; set; }
        public string MimeType { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Duration { get; set; }
        /// <summary>
        /// May be null, in which case ToString prints an empty value for it.
        /// </summary>
        public ResourceAttribute ResourceAttribute { get; set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("Data: {0}", Data));
            sb.AppendLine(string.Format("MimeType: {0}", MimeType));
            sb.AppendLine(string.Format("Width: {0}, Height: {1}, Duration: {2}", Width, Height, Duration));
            sb.AppendLine(string.Format("ResourceAttribute: {0}", ResourceAttribute));
            return sb.ToString();
        }
        #endregion
    }
}
