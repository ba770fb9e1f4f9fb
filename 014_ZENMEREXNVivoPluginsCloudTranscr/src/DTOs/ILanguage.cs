/*
 * Declares a contract for a language entry with name, short name and code.
 */
namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.DTOs
{
    public interface ILanguage
    {
        string Name { get; set; }
        string ShortName { get; set; }
        string Code { get; set; }
    }
}
