/*
 * Contract for turning credentials into protected bytes and back; the output of
 * ProtectEvernoteCredentials is the input of UnprotectEvernoteCredentials.
 */
namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.Interfaces
{
    public interface IEncryptionService
    {
        byte[] ProtectEvernoteCredentials(IEvernoteCredentials aToken);
        IEvernoteCredentials UnprotectEvernoteCredentials(byte[] anEncryptedByteArray);
    }
}
