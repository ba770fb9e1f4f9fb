/*
 * Carries one survey collector's id, name, open flag, type, link, modification value and response
 * tallies as plain settable properties.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core.DTO
{
    public class Collector
    {
        public string CollectorId { get; set; }
        public string Name { get; set; }
        public bool Open { get; set; }
        public string Type { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Typed as object, so a reader must check the runtime type before using it as a date.
        /// </summary>
        public object DateModified { get; set; }
        public ResponseCount ResponseCount { get; set; }
    }
}
