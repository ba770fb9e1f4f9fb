/*
 * Leaf of the tree: a resource attached to a page, typed by SourceType.
 */
namespace ZENMEREX.NVivo.Plugins.OneNote.Interface.DTOs {
  public interface IResource {
    IPage ParentPage { get; }
    string Name { get; }
    string Url { get; }
    string FilePath { get; }
    SourceType SourceType { get; }
  }
}
