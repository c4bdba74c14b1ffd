/*
 * Drives a lucky wheel that is paid for with ads. Init(view) builds one node per reward slot,
 * spaced evenly around the root, then wires the ad button. When an ad reports that it was both
 * shown and rewarded, OnAdComplete counts it and StartWheel rolls a reward from 0–99, tweens the
 * root so that slot lands on top, and dims every mask. WheelComplete highlights the won slot,
 * opens a feedback panel whose callback hides the owning panel, and grants the reward. RefreshUI
 * ties the button state and the pulsing tween to IsRotating and AdCount.
 */
using System.Collections.Generic;
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class WheelController : IEntityController 
	{
		#region 成员变量
		private WheelModel m_Model;
		private WheelView m_View;
		private bool m_IsRotating;
		private PlayerInfoData m_Data;
		
		private int m_AdCount;
		#endregion

		#region 属性
		public int AdCount
		{
			get { return m_AdCount; }
			set { m_AdCount = value; }
		}

		public bool IsRotating
		{
			get { return m_IsRotating; }
		}

		private List<Image> m_ItemMask;
		private List<WheelNode> m_Nodes;

		/// <summary>
		/// The panel that WheelComplete's feedback callback hides, so SetPanel must be called
		/// before a spin can finish.
		/// </summary>
		private AbstractAnimPanel m_Panel;
		private Tweener m_AdTweener;
		#endregion

		#region 初始化

		public void Init(WheelView view)
		{
			m_View = view;

			m_Model = new WheelModel();
    
			// InitWheel must run before the parameterless Init, because Init ends in RefreshUI,
			// which walks m_Nodes.
			InitWheel();

			Init();
		}

		public void SetPanel(AbstractAnimPanel panel)
		{
			m_Panel = panel;
		}

		public void Init()
		{
			m_Data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
			m_View.Init();
	 
            m_View.AdWheelBtn.onClick.AddListener(() =>
            {
                TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_PageItemClick(UIID.WheelPanelNew.ToString(), "AdWheelBtn", "AdWheel");
                if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
                {
                    TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                    AdDisplayer.Builder().SetForceShow(true).SetOnAdShowResultCallback(OnAdComplete).SetPlacementID(
                        "MainReward").Show("AdWheel");
                }
            });
            
            if (AbTestActor.IsWheelChange())
            {
                // In this test branch the button pulses between full and 0.8 scale with no end;
                // RefreshUI pauses the pulse during a spin and restarts it afterwards.
                m_AdTweener = m_View.AdWheelBtn.transform.DOScale(Vector3.one * 0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
            m_View.AdWheelBtnText.text = TDLanguageTable.Get("lucky_adbtn");
            RefreshUI();
		}

		private void InitWheel()
		{
			m_ItemMask = new List<Image>();
			// Integer division: with the model's 6 rewards, each slot is 60 degrees.
			int rotateAngle = 360 / m_Model.RewardCount;
			m_Nodes = new List<WheelNode>();
			for (int index = 0; index < m_Model.RewardCount; index++)
			{
				var go = Object.Instantiate(m_View.NodePrefeb.gameObject, m_View.WheelItemRoot.transform, false);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.Euler(0, 0, rotateAngle * index);

				// SetIndex maps a slot index to reward ID 1001 + index, the same offset that
				// StartWheel and WheelComplete subtract.
				go.GetComponent<WheelNode>().SetIndex(index);

				if (go.GetComponent<WheelNode>().RewardMask != null)
				{
					m_ItemMask.Add(go.GetComponent<WheelNode>().RewardMask);
				}
				
				m_Nodes.Add(go.GetComponent<WheelNode>());
			}
			
			// The prefab is disabled only after cloning, so the clones, copied while it was
			// active, stay visible.
			m_View.NodePrefeb.gameObject.SetActive(false);
		}

		public void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
		{
			if (isShowSuccess && isRewardSuccess)
			{
				TSingleton<DailyBuffMgr>.S.AddAdCount(1);
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);
				StartWheel();
			}
		}

		private void StartWheel()
		{
			m_IsRotating = true;
			
			int rewardId = TDLuckyWheelTable.CalcReward(RandomHelper.Range(0, 100));

			int rotateAngle = 360 / m_Model.RewardCount;
			// Example: reward 1004 gives (1004-1001)*60 = 180, so the root turns to 1800-180 =
			// 1620 degrees, which brings slot 3, placed at 180, round to 0.
			rotateAngle = (rewardId - 1001) * rotateAngle;

			m_View.WheelItemRoot.DORotate(new Vector3(0, 0, 1800 - rotateAngle), 3.5f, RotateMode.FastBeyond360)
				.SetEase(Ease.OutCirc)
				.OnComplete(WheelComplete);

			// Stored as the tween starts, so WheelComplete reads this spin's reward.
			m_Model.RewardId = rewardId;
			
			for (int index = 0; index < m_ItemMask.Count; index++)
			{
				// Every mask darkens to alpha 77/255 during the spin; WheelComplete turns the
				// winner's mask white at the same alpha.
				m_ItemMask[index].color = new Color(0, 0, 0, 77f / 255f);
			}
			RefreshUI();
		}

		private void WheelComplete()
		{
			m_IsRotating = false;
			var rewardIndex = m_Model.RewardId - 1001;
			if (m_ItemMask.Count > 0)
			{
				m_ItemMask[rewardIndex].color = new Color(1, 1, 1, 77.0f/255f);
			}
			
			var data = TDLuckyWheelTable.GetData(m_Model.RewardId);
			
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.EffectActivePanel, null,
				new ConfirmPanelData("", data.effectResName,
					TDLanguageTable.Get("lucky_feedback_title"),
					string.Format(TDLanguageTable.Get("lucky_feedback_" + data.itemContent),
						StringHelper.MinifyFormat(data.GetRewardValue)), "", ()=> { m_Panel.HideSelfWithAnim(); }, null));
			
			// The reward is granted after the feedback panel opens, and RefreshUI then re-enables
			// the button only if AdCount is still above zero.
			data.GetReward();
			RefreshUI();
		}

		public void RefreshUI()
		{
			if (m_IsRotating)
			{
				m_View.AdWheelBtn.interactable = false;
				m_AdTweener?.Pause();
			}
			else
			{
				// The panels set AdCount to 1 on each open; nothing in this class lowers it.
				m_View.AdWheelBtn.interactable = m_AdCount > 0 ;
				m_AdTweener?.Restart();
			}

			for (int index = 0; index < m_Nodes.Count; index++)
			{
				m_Nodes[index].RefreshValue();
			}

		}
		#endregion

		#region 释放

		public void Release()
		{
		}

		public void Reset()
		{
		}

		#endregion

		#region 帧

		public void Update()
		{
		}

		#endregion
	}
}
