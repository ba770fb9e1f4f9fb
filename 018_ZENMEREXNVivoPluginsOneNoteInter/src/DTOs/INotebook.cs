/*
 * Root of the notebook tree, holding top-level sections and section groups.
 */
using System.Collections.Generic;

namespace ZENMEREX.NVivo.Plugins.OneNote.Interface.DTOs {
  public interface INotebook : IOneNoteObject {
    IList<ISection> Sections { get; }
    IList<ISectionGroup> SectionGroups { get; }
  }
}
