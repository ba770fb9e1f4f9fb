/*
 * Declares the plugin operations: authenticate, list surveys, fetch one survey's details and its
 * collectors, and pull responses into a SurveyMonkeyDataSet in full, as a random sample or as a
 * preview. Each method takes an INotificationToken for cancellation, progress and error reporting
 * and returns a bool. List and dataset results come back through out parameters. The optional
 * parent control defaults to null.
 */
using ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core.DTO;
using System.Windows.Forms;

namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core.Interfaces
{
    public interface ISurveyMonkeyPlugin
    {
        bool Authenticate(INotificationToken aNotificationToken, string aUserBlurb, string aDialogTitle, Control aParentUIControl = null);
        bool GetSurveys(INotificationToken aNotificationToken, out Survey[] aSurveyList, Control aParentUIControl = null);
        bool GetSurveyDetails(INotificationToken aNotificationToken, Survey aSurvey, Control aParentUIControl = null);
        bool GetCollectors(INotificationToken aNotificationToken, Survey aSurvey, out Collector[] aCollectorList, Control aParentUIControl = null);
        bool GetRandomResponseSample(INotificationToken aNotificationToken, int aSample, Collector[] aCollectorList, Survey aSurvey, out SurveyMonkeyDataSet aSurveyMonkeyDataset, Control aParentUIControl = null);
        bool GetResponsesPreview(INotificationToken aNotificationToken, int aSample, Collector[] aCollectorList, Survey aSurvey, out SurveyMonkeyDataSet aSurveyMonkeyDataset, bool aRandomSample, Control aParentUIControl = null);
        bool GetResponses(INotificationToken aNotificationToken, Collector[] aCollectorList, Survey aSurvey, out SurveyMonkeyDataSet aSurveyMonkeyDataset, Control aParentUIControl = null);
    }
}
