/*
 * Shows the help topic with the given id for a Windows Forms container.
 */
using System.Windows.Forms;

namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface
{
    public interface IHelpProvider
    {
        void ShowHelp(int aHelpTopicId, ContainerControl aContext);
    }
}
