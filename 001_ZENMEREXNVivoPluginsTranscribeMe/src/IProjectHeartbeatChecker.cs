/*
 * Reports whether the connection to the open project has been lost.
 */
namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface
{
    public interface IProjectHeartbeatChecker
    {
        bool IsProjectConnectionLost();
    }
}
