/*
 * Describes one survey by its id, title, analysis link, creation and modification times, and
 * number of responses.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core.DTO
{
    public class Survey
    {
        public string SurveyId { get; set; }
        public string Title { get; set; }
        public string AnalysisUrl { get; set; }
        public DateTime ModifiedDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public int NumberOfResponses { get; set; }
    }
}
