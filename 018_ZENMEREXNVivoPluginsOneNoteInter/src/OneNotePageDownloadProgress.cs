namespace ZENMEREX.NVivo.Plugins.OneNote.Interface
{
    /// <summary>
    /// Progress of one page download, reported by IOneNotePlugin.GetPageContent.
    /// </summary>
    public class OneNotePageDownloadProgress
    {
    }
}
