/*
 * Contract for persisting a single cached set of credentials, with load, save and delete.
 */
using System.Windows.Forms;

namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.Interfaces 
{
    public interface ICredentialStorageService
    {
        void Save();
        void Load();
        void DeleteCredentials();
        IEvernoteCredentials Credentials { get;  set; }
    }
}
