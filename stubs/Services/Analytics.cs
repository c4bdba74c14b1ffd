// Stand-in for the analytics service (DataAnalysisMgr): each event is logged.
namespace Qarth
{
    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void CustomEvent(string name, string label = null)
        {
            Log.i("[analytics] " + name + (label == null ? "" : " " + label));
        }

        public void SatoriEvt_AcquireToken(string token, string amount, string source)
        {
            Log.i("[analytics] acquire " + token + " " + amount + " " + source);
        }

        public void SatoriEvt_AdSceneOpen(string scene)
        {
            Log.i("[analytics] ad scene " + scene);
        }

        public void SatoriEvt_CountPlayerAction(string action, int count)
        {
            Log.i("[analytics] " + action + " " + count);
        }

        public void SatoriEvt_PageItemClick(string page, string item, string adScene)
        {
            Log.i("[analytics] " + page + " " + item + " " + adScene);
        }
    }
}
