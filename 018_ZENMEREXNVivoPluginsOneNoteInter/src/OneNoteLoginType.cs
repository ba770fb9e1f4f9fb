/*
 * Distinguishes consumer from enterprise sign-in, the only two kinds.
 */
namespace ZENMEREX.NVivo.Plugins.OneNote.Interface
{
    public enum OneNoteLoginType
    {
        Consumer,
        Enterprise
    }
}
