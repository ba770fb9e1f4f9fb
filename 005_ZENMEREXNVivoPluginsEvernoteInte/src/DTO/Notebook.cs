/*
 * Notebook summary whose notes are NoteMetadata items; NoteStore is typed as object, so users must
 * cast it to the store type they expect.
 */
using System;
using System.Collections.Generic;

namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO
{
    public class Notebook
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public IEnumerable<NoteMetadata> Notes { get; set; }
        public DateTime Created { get; set; }
        public DateTime Updated { get; set; }
        public string SharedToken { get; set; }
        public object NoteStore { get; set; }
    }
}
