/*
 * Lists the survey question kinds, from single and multiple choice through matrix, open-ended and
 * presentation items.
 */
namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core
{
    public enum SurveyMonkeyQuestionType
    {
        SingleChoice,
        MultipleChoice,
        Matrix,
        OpenEnded,
        Demographic,
        Date,
        Time,
        Presentation
    }
}
