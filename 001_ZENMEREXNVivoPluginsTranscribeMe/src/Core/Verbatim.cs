/*
 * Transcript style choices; Clean is zero, so it is the default value.
 */
namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core
{
    public enum Verbatim
    {
        Clean = 0,
        Full = 1,
        Edited = 2,
    }
}
