/*
 * Represents a fetched note with its content. It adds a web-clip attribute, attached resources,
 * raw ENML text and a resource folder path to the metadata inherited from NoteMetadata, and
 * ToString renders all of it as a multi-line text dump.
 */
using System.Collections.Generic;
using System.Text;

namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO
{
    public class Note : NoteMetadata
    {
        #region constructor

        public Note(Notebook aNotebook)
            : base(aNotebook)
        {
        }

        #region private constants

        private const string NOTE_SOURCETYPE_WEBCLIP = "web.clip";

        #endregion

        #endregion

        #region properties

        public Attribute NoteAttribute { get; set; }
        public List<Resource> Resources { get; set; }
        public string RawEnmlContent { get; set; }
        public string ResourceFolder { get; set; }
        public bool IsWebClip {
            get {
                // Exact, case-sensitive match on Source, so a null NoteAttribute or a Source of
                // "Web.Clip" gives false.
                return NoteAttribute != null && Note.NOTE_SOURCETYPE_WEBCLIP == NoteAttribute.Source;
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Resources and Tags are null-checked before looping; a null NoteAttribute or
        /// RawEnmlContent prints as an empty value because string.Format formats null arguments as
        /// empty.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(string.Format("Title : {0}", Title));
            sb.AppendLine(string.Format("Created: {0}, Updated: {1}", Created, Updated));
            sb.AppendLine(string.Format("NoteAttributes: {0}", NoteAttribute));
            if (Resources != null)
            {
                foreach (var resource in Resources)
                {
                    sb.AppendLine(string.Format("Resource: {0}", resource));
                }
            }
            if (Tags != null)
            {
                foreach (string tag in Tags)
                {
                    sb.AppendLine(string.Format("NoteTag: {0}", tag));
                }
            }
            sb.AppendLine(string.Format("RawEnmlContent: {0}", RawEnmlContent));

            return sb.ToString();
        }
        #endregion
    }
}
