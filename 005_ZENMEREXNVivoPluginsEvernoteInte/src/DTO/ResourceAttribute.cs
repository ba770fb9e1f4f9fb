/*
 * Source URL, file name and attachment flag of a resource, all printed on one line by ToString.
 */
namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO
{
    public class ResourceAttribute
    {
        public string SourceUrl { get; set; }
        public string FileName { get; set; }
        public bool IsAttachment { get; set; }

        public override string ToString()
        {
            return string.Format("SourceUrl: {0}, FileName: {1}, IsAttachment: {2}", SourceUrl, FileName, IsAttachment);
        }
    }
}
