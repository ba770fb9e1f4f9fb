/*
 * Pairs a numeric code with a message; a notification token carries an array of these.
 */
namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core.DTO
{
    public class Restriction
    {
        public string Message { get; set; }
        public int Code { get; set; }
    }
}
