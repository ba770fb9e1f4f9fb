/*
 * Note-level source information; ToString prints SourceUrl and Source only and leaves Author out.
 */
namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO
{
    public class Attribute
    {
        public string SourceUrl { get; set; }
        public string Source { get; set; }
        public string Author { get; set; }

        public override string ToString()
        {
            return string.Format("SourceUrl: {0}, Source: {1}", SourceUrl, Source);
        }
    }
}
