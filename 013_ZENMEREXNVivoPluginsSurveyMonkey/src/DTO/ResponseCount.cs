/*
 * Holds the completed and started response tallies attached to a collector.
 */
namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core.DTO
{
    public class ResponseCount
    {
        public int Completed { get; set; }
        public int Started { get; set; }
    }
}
