using System;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Shows one upgrade button's data on its view and passes its clicks on. The click action
    /// does the upgrade; whatever raises the skill's level (a click, a free upgrade, a wheel
    /// prize), the button then shows the new level. A watched ad can turn the daily buff on, which
    /// may change the cost and the buff text, so the button is rewritten then too, and when the
    /// daily buff is first read at the start.
    /// </summary>
    public class MainGameButtonController
    {
        private readonly MainGameButtonView m_View;
        private readonly MainGameButtonData m_Data;
        private readonly Action m_OnClick;

        public MainGameButtonController(MainGameButtonView view, MainGameButtonData data, Action onClick)
        {
            m_View = view;
            m_Data = data;
            m_OnClick = onClick;
            m_View.Button.onClick.AddListener(() => m_OnClick());
            EventSystem.S.Register(EventID.OnSkillLevelUp, HandleEvent);
            EventSystem.S.Register(EventID.OnWatchedAd, HandleEvent);
            EventSystem.S.Register(EventID.OnDailyBuffMgrInited, HandleEvent);
            Refresh(true);
        }

        public double GetUpgradeCost()
        {
            return m_Data.GetUpgradeCost();
        }

        /// <summary>
        /// Reads the level again and rewrites the button. Unless isReset (a prestige or an event
        /// switch), a level that reaches a big upgrade plays the big-upgrade effect.
        /// </summary>
        public void Refresh(bool isReset)
        {
            int lastLevel = m_Data.GetLevel();
            m_Data.SetLevel();

            m_View.NameText.text = m_Data.GetName();
            m_View.LevelText.text = "Lv." + m_Data.GetLevel();
            m_View.ValueText.text = m_Data.GetValueStr();
            bool buffActive = m_Data.GetBuffEnum() != BuffEnum.None && TSingleton<DailyBuffMgr>.S.IsBuffActive(m_Data.GetBuffEnum());
            m_View.NextValueText.text = buffActive ? m_Data.GetBuffText() : "";
            m_View.UpgradeCostText.text = IsMaxLevel() ? "MAX" : StringHelper.MinifyFormat(m_Data.GetUpgradeCost());

            float progress = m_Data.GetBigUpgradeProgress();
            m_View.ProgressBar.fillAmount = progress;
            if (!isReset && m_Data.GetLevel() > lastLevel && progress >= 1f)
            {
                m_View.BigUpdateEffect.AnimationState.SetAnimation(0, "animation", false);
            }

            RefreshBtnBg(true);
        }

        /// <summary>
        /// The background and the arrow show whether the coins cover the next level.
        /// </summary>
        public void RefreshBtnBg(bool force)
        {
            bool canUpgrade = !IsMaxLevel() && TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum() >= m_Data.GetUpgradeCost();
            m_View.BtnImage.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(canUpgrade ? "maingame_btn_enable" : "maingame_btn_disable");
            m_View.ArrowImage.enabled = canUpgrade;
        }

        private bool IsMaxLevel()
        {
            return m_Data.GetLevel() >= m_Data.GetMaxLevel();
        }

        private void HandleEvent(int key, params object[] param)
        {
            if ((EventID)key == EventID.OnWatchedAd || (EventID)key == EventID.OnDailyBuffMgrInited)
            {
                Refresh(true);
            }
            else if ((SkillType)param[0] == m_Data.GetSkillEnum())
            {
                Refresh(false);
            }
        }
    }
}
