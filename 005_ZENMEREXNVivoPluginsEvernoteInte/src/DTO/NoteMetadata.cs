/*
 * Summary of a note without its content, bound at construction to its owning Notebook; Note
 * extends it with content. Unset dates stay at DateTime.MinValue and Tags may be null.
 */
using System;
using System.Collections.Generic;

namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO
{
    public class NoteMetadata
    {
        #region constructor

        public NoteMetadata(Notebook aNotebook)
        {
            this.ParentNotebook = aNotebook;
        }
        #endregion

        #region properties

        public string Id { get; set; }
        public string Title { get; set; }
        public List<string> Tags { get; set; }
        public Notebook ParentNotebook { get; set; }
        public DateTime Created { get; set; }
        public DateTime Updated { get; set; }

        #endregion
    }
}
