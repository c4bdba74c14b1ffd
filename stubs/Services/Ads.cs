// Stand-in for the ad service (AdsMgrExtend, AdDisplayer): an ad is ready unless the host says
// `ads off`; Show reports on the next frame that the ad was shown and rewarded (or, with no ad
// ready, that it was not shown).
using UnityEngine;

namespace Qarth
{
    public class AdsMgrExtend : TSingleton<AdsMgrExtend>
    {
        internal static bool s_Ready = true;

        public bool AdsIsReadyByName()
        {
            return s_Ready;
        }

        public bool CheckAdsIsReady()
        {
            return s_Ready;
        }
    }

    public delegate void AdShowResultCallback(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId);

    public class AdDisplayer
    {
        private AdShowResultCallback m_Callback;
        private string m_PlacementId;

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetForceShow(bool force)
        {
            return this;
        }

        public AdDisplayer SetOnAdShowResultCallback(AdShowResultCallback callback)
        {
            m_Callback = callback;
            return this;
        }

        public AdDisplayer SetPlacementID(string placementId)
        {
            m_PlacementId = placementId;
            return this;
        }

        public void Show(string scene)
        {
            bool shown = AdsMgrExtend.s_Ready;
            Log.i("[ads] " + (shown ? "shown and rewarded: " : "not ready: ") + scene);
            Player.NextFrame(() =>
            {
                if (m_Callback != null)
                {
                    m_Callback(shown, shown, false, m_PlacementId);
                }
            });
        }
    }
}
