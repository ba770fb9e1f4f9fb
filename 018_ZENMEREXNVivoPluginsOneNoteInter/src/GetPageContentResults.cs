namespace ZENMEREX.NVivo.Plugins.OneNote.Interface
{
    /// <summary>
    /// What IOneNotePlugin.GetPageContent returns for the pages it downloaded.
    /// </summary>
    public class GetPageContentResults
    {
    }
}
