/*
 * Exposes information about the currently signed-in OneNote user, read-only.
 */
namespace ZENMEREX.NVivo.Plugins.OneNote.Interface.Interfaces {
  public interface ILoggedInUserService {
    OneNoteUserInfo LoggedInUserInfo { get; }
  }
}
