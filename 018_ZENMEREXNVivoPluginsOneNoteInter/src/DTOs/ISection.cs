/*
 * A section holds pages and may sit inside a section group.
 */
using System.Collections.Generic;

namespace ZENMEREX.NVivo.Plugins.OneNote.Interface.DTOs {
  public interface ISection : IOneNoteObject {
      IList<IPage> Pages { get; }
      ISectionGroup ParentSectionGroup { get; }
  }
}
