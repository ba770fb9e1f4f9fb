/*
 * Maps each column id to its cell value, and a value may be null.
 */
using System.Collections.Generic;

namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core
{
    public class SurveyMonkeyDatasetRow : Dictionary<string, object>
    {
    }
}
