/*
 * Classifies a dataset column as either an analysis column or a codable one.
 */
namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core
{
    public enum ColumnType
    {
        Analysis,
        Codable
    }
}
