/*
 * Contract for Evernote operations: authentication, logout, notebook listing with or without
 * notes, fetching note content and metadata, and a version check. Operations report success as a
 * bool, and each takes an INotificationToken that carries cancellation, an error code, a message
 * and a wait duration.
 */
using System.Collections.Generic;
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO;

namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.Interfaces
{
    public interface IEvernotePlugin
    {
        bool Authenticate(INotificationToken aNotificationToken);
        bool AuthenticateInitial(INotificationToken aNotificationToken);
        void Logout(INotificationToken aNotificationToken);
        bool GetNotebooks(out IEnumerable<Notebook> aResult, bool anIncludeNotes, INotificationToken aNotificationToken);
        bool GetNotebooks(out IEnumerable<Notebook> aResult, INotificationToken aNotificationToken);
        bool GetNoteContent(NoteMetadata aNote, out Note aResult, INotificationToken aNotificationToken);
        bool GetNoteMetadata(Notebook aNotebook, INotificationToken aNotificationToken);
        bool IsVersionOk();
    }
}
