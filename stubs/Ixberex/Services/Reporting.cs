// Stand-in for the Ixberex framework (in-house): analytics, review and feedback mail (DataAnalysisMgr, RateMgr, MailMgr); they only log.
namespace Ixberex
{
    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void CustomEvent(string eventName, string label = null)
        {
            Report("CustomEvent", eventName, label);
        }

        public void SatoriEvt_PageItemClick(string page, string item)
        {
            Report("SatoriEvt_PageItemClick", page, item);
        }

        public void SatoriEvt_StageFinish(string stage, string type)
        {
            Report("SatoriEvt_StageFinish", stage, type);
        }

        private static void Report(string name, string first, string second)
        {
            string line = "analytics " + name + " " + first;
            if (second != null)
            {
                line += " " + second;
            }
            Log.i(line);
        }
    }

    public class RateMgr : TMonoSingleton<RateMgr>
    {
        public void RequestReview()
        {
            Log.i("review requested");
        }
    }

    public class MailMgr : TSingleton<MailMgr>
    {
        public void SendFeedbackMail(string from, string subject, string body)
        {
            Log.i("feedback mail from " + from + ", subject " + subject + ": " + body);
        }
    }
}
