/*
 * Lists the value kinds a dataset column can declare through its DataType property.
 */
namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core
{
    public enum DataType
    {
        Text,
        Integer,
        DateTime,
        Boolean,
        Image,
        Decimal,
        Time,
        Date
    }
}
