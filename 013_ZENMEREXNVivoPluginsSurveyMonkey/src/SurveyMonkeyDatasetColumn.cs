/*
 * Describes one dataset column by id, heading, value type and column type, and names the ids for
 * standard respondent fields.
 */
namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core
{
    public class SurveyMonkeyDatasetColumn
    {
        /// <summary>
        /// When one of these is used as a ColumnId, the same string becomes the key for that
        /// column's value in each row.
        /// </summary>
        public const string RESPONDENT_ID = "RespondentId";
        public const string COLLECTOR_ID = "CollectorId";
        public const string START_DATE = "StartDate";
        public const string END_DATE = "EndDate";
        public const string MODIFIED_DATE = "ModifiedDate";
        public const string IP_ADDRESS = "IpAddress";
        public const string EMAIL_ADDRESS = "EmailAddress";
        public const string FIRST_NAME = "FirstName";
        public const string LAST_NAME = "LastName";

        public string ColumnId { get; set; }
        public string Heading { get; set; }
        public DataType DataType { get; set; }
        public ColumnType Type { get; set; }
    }
}
