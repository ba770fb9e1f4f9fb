/*
 * Section groups nest recursively, holding sections and further groups, and point to their
 * enclosing group.
 */
using System.Collections.Generic;

namespace ZENMEREX.NVivo.Plugins.OneNote.Interface.DTOs {
  public interface ISectionGroup : IOneNoteObject {
    IList<ISection> Sections { get; }
    IList<ISectionGroup> SectionGroups { get; }
    ISectionGroup ParentSectionGroup { get; }
  }
}
