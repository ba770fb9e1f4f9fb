/*
 * Common shape of notebooks, sections, section groups and pages, each linking back to its
 * notebook.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.OneNote.Interface.DTOs {
  public interface IOneNoteObject {
    string Id { get; }
    string Name { get; }
    int Depth { get; }
    DateTime LastModifiedTime { get; }
    INotebook ParentNotebook { get;  }
  }
}
