/*
 * Classifies content kinds; Unsupported covers anything outside the other five.
 */
namespace ZENMEREX.NVivo.Plugins.OneNote.Interface {
  public enum SourceType {
    Document,
    Pdf,
    Image,
    Audio,
    Video,
    Unsupported
  }
}
