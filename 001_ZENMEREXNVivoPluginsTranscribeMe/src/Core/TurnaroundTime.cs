/*
 * Turnaround choices stored on a Recording, with values 24, 48 and 72.
 */
namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core
{
    public enum TurnaroundTime
    {
        Rushed = 24,
        Normal = 48,
        Relaxed = 72
    }
}
