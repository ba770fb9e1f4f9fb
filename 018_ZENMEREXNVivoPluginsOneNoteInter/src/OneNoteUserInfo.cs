namespace ZENMEREX.NVivo.Plugins.OneNote.Interface
{
    /// <summary>
    /// Details of the signed-in user (ILoggedInUserService.LoggedInUserInfo).
    /// </summary>
    public class OneNoteUserInfo
    {
    }
}
