/*
 * Offers a treasure box of coins and diamonds unlocked by watching a rewarded ad. Each opening
 * rolls new reward amounts, shows the pre-ad view and keeps the decline button hidden for two
 * seconds. Tapping the box or the ad button shows an ad only if one is ready; a successful
 * rewarded view counts the ad, plays the box opening and switches to the post-ad view, whose
 * button sends the reward through OnGetBigBoxMoneyAndDiamond. Declining sends OnNoThxBtnClicked
 * instead, and either path hides and then closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Qarth;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 大宝箱面板
    /// </summary>
    public class BigBoxPanel : AbstractAnimPanel
    {
        /// <summary>
        /// 标题文本
        /// </summary>
        [SerializeField]
        Text m_TitleText;
        /// <summary>
        /// 金钱文本
        /// </summary>
        [SerializeField]
        Text m_MoneyText;
        /// <summary>
        /// 钻石文本
        /// </summary>
        [SerializeField]
        Text m_DiamondText;
        /// <summary>
        /// 广告按钮文本
        /// </summary>
        [SerializeField]
        Text m_AdBtnText;
        /// <summary>
        /// 看广告文本
        /// </summary>
        [SerializeField]
        Text m_WatchAdText;
        /// <summary>
        /// 移除广告文本
        /// </summary>
        [SerializeField]
        Text m_NoThxText;
        /// <summary>
        /// 领取按钮文本
        /// </summary>
        [SerializeField]
        Text m_GetBtnText;
        /// <summary>
        /// 不用了按钮
        /// </summary>
        [SerializeField]
        Button m_NoThxBtn;
        /// <summary>
        /// 宝箱按钮
        /// </summary>
        [SerializeField]
        Button m_BoxBtn;
        /// <summary>
        /// 钱按钮
        /// </summary>
        [SerializeField]
        Button m_AdMoneyRateBtn;
        /// <summary>
        /// 领取按钮
        /// </summary>
        [SerializeField]
        Button m_GetBtn;
        /// <summary>
        /// 宝箱spine
        /// </summary>
        [SerializeField]
        SkeletonGraphic m_BoxSpine;
        /// <summary>
        /// 看广告前的对象
        /// </summary>
        [SerializeField]
        GameObject m_ObjBeforeAd;
        /// <summary>
        /// 看广告后的对象
        /// </summary>
        [SerializeField]
        GameObject m_ObjAfterAd;
        /// <summary>
        /// 金钱奖励
        /// </summary>
        double m_CoinReward;
        /// <summary>
        /// 钻石奖励
        /// </summary>
        int m_DiamondReward;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            //设置文本和点击回调
            m_AdBtnText.text = TDLanguageTable.Get("treasurebox_getbtn");
            m_NoThxText.text = TDLanguageTable.Get("common_noad");
            m_WatchAdText.text = TDLanguageTable.Get("Ad_Tip");
            m_GetBtnText.text = TDLanguageTable.Get("treasurebox_okbtn");
            // Started once at init, so the ad button pulses between full size and 0.8 every 0.5
            // seconds for the panel's whole lifetime.
            m_AdMoneyRateBtn.transform.DOScale(Vector3.one * 0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            m_NoThxBtn.onClick.AddListener(() =>
            {
                SendEvent(EventID.OnNoThxBtnClicked);
                HideSelfWithAnim();
            });
            m_AdMoneyRateBtn.onClick.AddListener(() =>
            {
                OnADBtnClicked();
            });
            // Tapping the box and tapping the ad button do the same thing.
            m_BoxBtn.onClick.AddListener(() =>
            {
                OnADBtnClicked();
            });
            m_GetBtn.onClick.AddListener(() =>
            {
                // The amounts are sent as an event rather than granted here, so the listener of
                // OnGetBigBoxMoneyAndDiamond applies them.
                TSingleton<EventSystem>.S.Send(EventID.OnGetBigBoxMoneyAndDiamond, m_CoinReward, m_DiamondReward);
                HideSelfWithAnim();
            });
        }

        /// <summary>
        /// 播放宝箱动画头
        /// </summary>
        /// <param name="animName">头部动画名字</param>
        /// <param name="endName">尾部动画名字</param>
        private void PlayBoxAnim(string animName, string endName)
        {
            // Plays the opening clip once on track 0, and on its completion switches track 0 to
            // endName looping.
            m_BoxSpine.AnimationState.SetAnimation(0, animName, false).Complete += (entry) =>
              {
                  m_BoxSpine.AnimationState.SetAnimation(0, endName, true);
              };
        }

        /// <summary>
        /// 点击广告按钮
        /// </summary>
        private void OnADBtnClicked()
        {
            // When no ad is ready the tap is ignored with no sound or message.
            if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                AdDisplayer.Builder()
                .SetForceShow(true)
                .SetOnAdShowResultCallback(OnAdComplete)
                .SetPlacementID("MainReward")
                .Show("TreasureBox");
            }
        }

        /// <summary>
        /// 打开面板回调
        /// </summary>
        /// <param name="args"></param>
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            this.OpenDependPanel<EngineUI>(EngineUI.MaskPanel, -1, null);
            TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_AdSceneOpen("TreasureBox");
            //隐藏按钮，2秒后显示
            m_NoThxBtn.gameObject.SetActive(false);
            // The button is deactivated first and re-enabled by the coroutine after two seconds.
            StartCoroutine(ShowNoThanksBtn());
            // Rewards are recalculated on every open, so the shown amounts change each time.
            CalculateReward();
            m_MoneyText.text = StringHelper.MinifyFormat(m_CoinReward);
            m_DiamondText.text = m_DiamondReward.ToString();
            //无广告状态看不到win多少金币
            m_ObjBeforeAd.SetActive(true);
            m_ObjAfterAd.SetActive(false);
        }

        /// <summary>
        /// 计算奖励
        /// </summary>
        private void CalculateReward()
        {
            //计算奖励金钱
            int randomCoin = Random.Range(300, 480);
            double cutValue = TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetFoodValueLevel());
            int prestigeFactor = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetPrestigeLevel());
            // Integer Random.Range excludes its maximum, so the multiplier is 300 to 479 and
            // diamonds are 10 to 14; with cutValue 3, factor 2 and multiplier 400, coins are 3 /
            // 1.5 * 2 * 400 = 1600.
            m_CoinReward = cutValue / 1.5f * prestigeFactor * randomCoin;
            //计算奖励钻石
            m_DiamondReward = Random.Range(10, 15);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        /// <summary>
        /// 广告播放完成回调
        /// </summary>
        /// <param name="isShowSuccess">是否展示成功</param>
        /// <param name="isRewardSuccess">是否获取奖励</param>
        /// <param name="isClick">是否点击</param>
        /// <param name="rewardId">奖励Id</param>
        private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            // Both flags must be true; a shown but unrewarded ad changes nothing and the pre-ad
            // view stays.
            if (isShowSuccess && isRewardSuccess)
            {
                TSingleton<DailyBuffMgr>.S.AddAdCount();
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount();
                PlayBoxAnim("open", "goon");
                m_ObjBeforeAd.SetActive(false);
                m_ObjAfterAd.SetActive(true);
            }
        }

        void ShowNoThxBtn()
        {
            m_NoThxBtn.transform.localScale = Vector3.zero;

            // Scales the button to zero, then back to full size after the delay of 2 passed to
            // CallWithDelay.
            this.CallWithDelay(() =>
            {
                m_NoThxBtn.transform.localScale = Vector3.one;
            }, 2);
        }

        IEnumerator ShowNoThanksBtn()
        {
            // WaitForSeconds uses scaled time, so the delay stretches if the time scale is
            // lowered.
            yield return new WaitForSeconds(2);
            m_NoThxBtn.gameObject.SetActive(true);
        }
    }
}
