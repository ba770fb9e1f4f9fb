/*
 * Shows help for a numeric topic id within a Windows Forms container.
 */
using System.Windows.Forms;

namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.Interfaces
{
    public interface IHelpProvider
    {
        void ShowHelp(int aHelpTopicId, ContainerControl aContext);
    }
}
