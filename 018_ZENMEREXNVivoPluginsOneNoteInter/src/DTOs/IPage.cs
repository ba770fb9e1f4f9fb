/*
 * Pages link up to their section and down to their resources.
 */
using System.Collections.Generic;

namespace ZENMEREX.NVivo.Plugins.OneNote.Interface.DTOs {
  public interface IPage : IOneNoteObject {
    ISection ParentSection { get; }
    IList<IResource> Resources { get; }
    string ConvertedFilePath { get; }
    /// <summary>
    /// Unlike every other member here, this one is settable, so callers can change the kind.
    /// </summary>
    SourceType ConvertedSourceType { get; set; }
  }
}
