/*
 * Builds and runs the cutting scene as a singleton. It creates the board, the knife, the object
 * being cut and a waiting next object, and swaps the waiting object into place when a round is
 * cleared. Init registers event handlers, loads everything through one ResLoader and subscribes to
 * touches; Release undoes the registration and the subscription. Shop, trial, gold-state and
 * special-event changes replace the waiting object at once, or, while a clear animation runs, set
 * a flag so the current object is reloaded in OnMoveEnd. Each touch start refills the auto-cut
 * timer, which Update counts down.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Qarth;
using UnityEngine;
using HedgehogTeam.EasyTouch;
using ShatterToolkit;
using _AssetsSource.Scripts;

namespace SydaTia.Game
{
	public class WorldController : TSingleton<WorldController>, IEntityController, IInputObserver
	{
		private GameObject m_CurCutObj;
		private GameObject m_NextCutObj;
        private GameObject m_CurBoardObj;

        private ResLoader m_ResLoader;
		private float m_AutoCutTime;
		private Vector3 m_KnifeInitPos;
		private List<GameObject> m_CurSpawnedObjectList = new List<GameObject>();

		/// <summary>
		/// Spot where the object being cut sits. Each prefab's CutObjConfig.InitPosOffset is added
		/// to it.
		/// </summary>
		private Vector3 m_CurCutObjPos = new Vector3(0, 0.17f, 0);
		/// <summary>
		/// Spot where the waiting object sits. ClearAllSpawnedObj slides objects by minus this x
		/// (or minus z in the garage test), so a waiting object at x = -6 ends at x = 0, the
		/// current spot.
		/// </summary>
		private Vector3 m_NextCutObjPos = new Vector3(-6, 0.17f, 0);

		/// <summary>
		/// Duration in seconds of the slide tweens in ClearAllSpawnedObj.
		/// </summary>
		private float m_CutObjMoveTime = 1.5f;


		private FoodType m_CurCutFoodType;
		private Color m_EffectColor;

		/// <summary>
		/// Set from the start of ClearAllSpawnedObj until OnMoveEnd. While it is set, m_NextCutObj
		/// has already become the current object, so the handlers must not destroy or replace it.
		/// </summary>
		private bool m_IsClearingCutObj;

		/// <summary>
		/// Root that is sliding away during a clear. OnMoveEnd destroys it together with every
		/// child.
		/// </summary>
		private Transform m_LastCutSpawnedObjRoot;

		private Transform m_CutSpawnedObjRoot;

        /// <summary>
        /// Set when the food source changes during a clear. OnMoveEnd then rebuilds the current
        /// object once the slide has finished.
        /// </summary>
        private bool m_NeedReloadCurCutObj = false;

		/// <summary>
		/// The getter creates the root under GameplayMgr when none exists. Assigning null therefore
		/// makes the next read start a fresh root, which is how ClearAllSpawnedObj separates one
		/// round's pieces from the next.
		/// </summary>
		public Transform CurCutSpawnedObjRoot
		{
			get
			{
				if (m_CutSpawnedObjRoot == null)
				{
					m_CutSpawnedObjRoot = new GameObject("CutSpawnedObjRoot").transform;
					m_CutSpawnedObjRoot.parent = TMonoSingleton<GameplayMgr>.S.transform;
				}
				return m_CutSpawnedObjRoot;
			}
			set
			{
				m_CutSpawnedObjRoot = value;
			}
		}

		public KnifeController KnifeController { get { return m_KnifeController; } set { m_KnifeController = value; } }
		private KnifeController m_KnifeController;

		public GameObject CurCutObj { get { return m_CurCutObj; } set { m_CurCutObj = value; } }

		/// <summary>
		/// The garage-test spot must be set before LoadObjWhenInit, so that the first waiting
		/// object and every later slide use the z axis.
		/// </summary>
		public void Init()
		{
			if (AbTestActor.IsInGarageSystemTest())
			{
				m_NextCutObjPos = new Vector3(0, 0.17f, 9);
			}
			RegisterEvents();
			LoadObjWhenInit();
			TSingleton<InputMgr>.S.AddTouchObserver(this);
		}

		public void Release()
		{
			UnregisterEvents();
			TSingleton<InputMgr>.S.RemoveTouchObserver(this);
		}

		public void Reset()
		{
		}

		/// <summary>
		/// The auto-cut timer counts down only while it is positive, so it stops at or just below
		/// zero. It is refilled in On_TouchStart. The S key spawns the garage kit with the next
		/// index.
		/// </summary>
		public void Update()
		{
			if(m_KnifeController != null)
			{
				m_KnifeController.Update();
			}

			if(m_AutoCutTime > 0)
			{
				m_AutoCutTime -= Time.deltaTime;
			}

            if (Input.GetKeyDown(KeyCode.S))
            {
                TMonoSingleton<GarageSpawnMgr>.S.SpawnGarageKit(TMonoSingleton<GarageSpawnMgr>.S.Index + 1);
            }
        }

        public void FixedUpdate()
		{
			if (m_KnifeController != null)
			{
				m_KnifeController.FixedUpdate();
			}
		}


        // 退出限时活动模式
        public void ExitSpecialEvent()
        {
            LoadBoard();

            if (!m_IsClearingCutObj)
            {
                GameObject.Destroy(m_NextCutObj);
                LoadNextCutObj();
            }
            else
            {
                m_NeedReloadCurCutObj = true;
            }

            m_KnifeController.OnEnterSpecialEvent();
        }

        // 进入限时活动模式
        public void EnterSpecialEvent()
        {
            LoadBoard();

            if(!m_IsClearingCutObj)
            {
                GameObject.Destroy(m_NextCutObj);
                LoadNextCutObj();
            }
            else
            {
                m_NeedReloadCurCutObj = true;
            }

            m_KnifeController.OnEnterSpecialEvent();
        }


        /// <summary>
        /// Every event is routed to HandleEvent. This list must stay the same as the one in
        /// UnregisterEvents, or a handler stays attached after Release.
        /// </summary>
        private void RegisterEvents()
        {
			TSingleton<EventSystem>.S.Register<EventID>(EventID.OnCutNextObj, HandleEvent);
			TSingleton<EventSystem>.S.Register<EventID>(EventID.OnChangeFood, HandleEvent);
			TSingleton<EventSystem>.S.Register<EventID>(EventID.OnTrialStart, HandleEvent);
			TSingleton<EventSystem>.S.Register<EventID>(EventID.OnTrialEnd, HandleEvent);
			TSingleton<EventSystem>.S.Register<EventID>(EventID.OnGoldStateIn, HandleEvent);
		}

		private void UnregisterEvents()
		{
			TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnCutNextObj, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnChangeFood, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnTrialStart, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnTrialEnd, HandleEvent);
			TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnGoldStateIn, HandleEvent);
		}

		/// <summary>
		/// param[0] is read as a ShopItemType for OnCutNextObj, OnChangeFood and OnTrialEnd.
		/// OnChangeFood also reads param[1] as the item id.
		/// </summary>
		private void HandleEvent(int id, params object[] param)
		{
			switch ((EventID)id)
			{
				case EventID.OnTrialStart:
					// A trial start clears the round at once, so the trial item appears as soon as
					// possible. If a clear is already running, the current object is reloaded when
					// it ends.
					if (!m_IsClearingCutObj)
					{
						ClearAllSpawnedObj();
					}
					else
					{
						m_NeedReloadCurCutObj = true;
					}
					// A random knife is picked only when random selection is on and the trial is
					// not for a knife.
					if (TSingleton<GameDataMgr>.S.GetShopData().selectRandomKnife && !TSingleton<OnTrialMgr>.S.IsKnifeOnTrial())
					{
						ChangeKnifeModel(TSingleton<GameDataMgr>.S.GetShopData().GetRandomUnlockedKnifeId());
					}
					break;
				case EventID.OnCutNextObj:
					if ((ShopItemType)param[0] == ShopItemType.Food && !m_IsClearingCutObj)
					{
                        GameObject.Destroy(m_NextCutObj);
                        LoadNextCutObj();
                    }
					break;
				case EventID.OnChangeFood:
					ShopItemType shopItemType = (ShopItemType)param[0];
					int itemId = (int)param[1];
					if (shopItemType == ShopItemType.Knife)
					{
						ChangeKnifeModel(itemId);
					}
					else if (shopItemType == ShopItemType.Food && !m_IsClearingCutObj)
					{
                        GameObject.Destroy(m_NextCutObj);
                        LoadNextCutObj();
					}
					break;
				case EventID.OnTrialEnd:
					// At the end of a knife trial, the knife goes back to the shop selection: a
					// random unlocked knife or the stored selected id.
					if ((ShopItemType)param[0] == ShopItemType.Knife)
					{
						if (TSingleton<GameDataMgr>.S.GetShopData().selectRandomKnife)
						{
							ChangeKnifeModel(TSingleton<GameDataMgr>.S.GetShopData().GetRandomUnlockedKnifeId());
						}
						else
						{
							ChangeKnifeModel(TSingleton<GameDataMgr>.S.GetShopData().curSelectedKnifeId);
						}
					}
					break;
				case EventID.OnGoldStateIn:
					if(!m_IsClearingCutObj)
					{
						// DestroyImmediate removes the old waiting object within this call, before
						// LoadNextCutObj creates its replacement.
						GameObject.DestroyImmediate(m_NextCutObj);
						LoadNextCutObj();
					}
					break;
			}
		}

		private void LoadObjWhenInit()
		{
			// Every LoadSync in this class uses this loader, so it must be allocated before
			// anything below loads.
			m_ResLoader = ResLoader.Allocate("WorldLoader");
			if (AbTestActor.IsInGarageSystemTest())
			{
				LoadGarageSpawnMgr();
			}
			// Load order: board, knife, current object, then waiting object. Both cut objects read
			// the shop data through GetCutObjName, so each may get a different random food.
			LoadBoard();
			LoadKnife();
			LoadCurCutObj();
			LoadNextCutObj();
		}

		private void LoadKnife()
		{
			GameObject go = GameObject.Instantiate(m_ResLoader.LoadSync("Knife")) as GameObject;
			go.transform.parent = TMonoSingleton<GameplayMgr>.S.EntityRoot;
			KnifeView knifeview = go.GetComponent<KnifeView>();
			if(knifeview != null)
			{
				m_KnifeController = new KnifeController(knifeview);
				m_KnifeController.Init();
			}

			m_KnifeInitPos = knifeview.transform.position;

			// Chooses the first knife model the same way as the end of a trial.
			if(TSingleton<GameDataMgr>.S.GetShopData().selectRandomKnife)
			{
				ChangeKnifeModel(TSingleton<GameDataMgr>.S.GetShopData().GetRandomUnlockedKnifeId());
			}
			else
			{
				ChangeKnifeModel(TSingleton<GameDataMgr>.S.GetShopData().curSelectedKnifeId);
			}
		}

		private void LoadGarageSpawnMgr()
		{
			GameObject obj = GameObject.Instantiate(m_ResLoader.LoadSync("GarageSpawnMgr")) as GameObject;
			obj.transform.parent = TMonoSingleton<GameplayMgr>.S.EntityRoot;
			TMonoSingleton<GarageSpawnMgr>.S.Init();
		}

		public void LoadBoard()
		{
            // 如果初始化的Board存在，销毁
            if (m_CurBoardObj != null)
            {
                GameObject.Destroy(m_CurBoardObj);
            }

            UnityEngine.Object boardObj = null;
            // Board choice: the prefab for the selected shop id if that id is valid, otherwise
            // Table1. During a special event, ActivityTable1 is used whatever the selection.
            if (TDShopConfigTable.IsIdValid(TSingleton<GameDataMgr>.S.GetShopData().curSelectedBoardId))
            {
                string boardName = TDShopConfigTable.GetPrefabName(TSingleton<GameDataMgr>.S.GetShopData().curSelectedBoardId);
                boardObj = Resources.Load("Table/" + boardName);
            }
            else
            {
                // 默认板子
                boardObj = Resources.Load("Table/Table1");
            }

            // 限时活动下加载特殊板子
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                boardObj = Resources.Load("Table/ActivityTable1");
            }


            m_CurBoardObj = GameObject.Instantiate(boardObj) as GameObject;
			m_CurBoardObj.transform.parent = TMonoSingleton<GameplayMgr>.S.EntityRoot;
			
		}

		public void ChangeKnifeModel()
		{
			ChangeKnifeModel(TSingleton<GameDataMgr>.S.GetShopData().curSelectedKnifeId);
		}

		private void ChangeKnifeModel(int id)
		{
			string modelName = GetKnifeModelName(id);

			// The model is instantiated here, and KnifeController.ChangeModel receives the new
			// instance.
			GameObject knifeObj = GameObject.Instantiate(m_ResLoader.LoadSync(modelName)) as GameObject;

			m_KnifeController.ChangeModel(knifeObj);
		}

		private void LoadCurCutObj()
		{
			string cutObjName = GetCutObjName();

			UnityEngine.Object obj = m_ResLoader.LoadSync(cutObjName);

			m_CurCutObj = GameObject.Instantiate(obj) as GameObject;

			CutObjConfig cutObjConfig = m_CurCutObj.GetComponent<CutObjConfig>();

			m_CurCutObj.transform.parent = TMonoSingleton<GameplayMgr>.S.EntityRoot;

			m_CurCutObj.transform.position = m_CurCutObjPos + cutObjConfig.InitPosOffset;

			// The type and colour are cached here and in ClearAllSpawnedObj, so GetCutFoodType and
			// GetEffectColor always describe the object now being cut.
			m_CurCutFoodType = m_CurCutObj.GetComponent<CutObjConfig>().FoodType;
			m_EffectColor = m_CurCutObj.GetComponent<CutObjConfig>().GetEffectColor;
		}

		private void LoadNextCutObj()
		{
			string cutObjName = GetCutObjName();

			UnityEngine.Object obj;

			// A box is loaded through Resources rather than the ResLoader. ShouldShowBox is then
			// cleared, so one request yields one box.
			if (TSingleton<GoldBoxMgr>.S.ShouldShowBox)
			{
                obj = Resources.Load(cutObjName);
				TSingleton<GoldBoxMgr>.S.ShouldShowBox = false;
			}
			else
			{
				obj = m_ResLoader.LoadSync(cutObjName);
			}

			// If the chosen prefab cannot be loaded, the error is logged and a fixed carrot prefab
			// is used instead.
			if(obj == null)
			{
				Log.e("obj is null " + cutObjName);
				cutObjName = "CutObj1_CarrotYellow";
				obj = m_ResLoader.LoadSync(cutObjName);
			}

			m_NextCutObj = GameObject.Instantiate(obj) as GameObject;

			CutObjConfig cutObjConfig = m_NextCutObj.GetComponent<CutObjConfig>();

			m_NextCutObj.transform.parent = TMonoSingleton<GameplayMgr>.S.EntityRoot;

			m_NextCutObj.transform.position = m_NextCutObjPos + cutObjConfig.InitPosOffset;

			// Cutting is switched off on the waiting object, either on its root or on every child
			// ShatterTool. ClearAllSpawnedObj switches it back on when the object becomes current.
			if (m_NextCutObj.GetComponent<ShatterTool>() != null)
			{
				m_NextCutObj.GetComponent<ShatterTool>().enabled = false;
			}
			else
			{
				foreach (ShatterTool st in m_NextCutObj.GetComponentsInChildren<ShatterTool>())
				{
					st.enabled = false;
				}
			}
		}

		public FoodType GetCutFoodType()
		{
			return m_CurCutFoodType;
		}

		public Color GetEffectColor()
		{
			return m_EffectColor;
		}

		/// <summary>
		/// Later rules override earlier ones: selected food, then random food, then special-event
		/// food, then trial food. Finally a gold box replaces the food when both ShouldShowBox and
		/// Enable are set.
		/// </summary>
		private string GetCutObjName()
		{
			int configId = TSingleton<GameDataMgr>.S.GetShopData().curSelectedFoodId;


			if (TSingleton<GameDataMgr>.S.GetShopData().selectRandomFood)
			{
				configId = TSingleton<GameDataMgr>.S.GetShopData().GetRandomUnlockedFoodId();
			}

			// 限时活动食物ID
			if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
			{
				// The integer Random.Range excludes its upper bound, so the index is 1 to 5 and
				// configId is 10001 to 10005.
				var randomFoodIndex = UnityEngine.Random.Range(1, 6);
				configId = 10000 + randomFoodIndex;
			}

			// 试用
			if (TSingleton<OnTrialMgr>.S.IsFoodOnTrial())
			{
				configId = TSingleton<OnTrialMgr>.S.GetOnTrialId();
			}


            // 加载普通食材
            string cutObjName = TDShopConfigTable.GetPrefabName(configId);

            // 加载宝箱
            if (TSingleton<GoldBoxMgr>.S.ShouldShowBox && TSingleton<GoldBoxMgr>.S.Enable)
			{
				cutObjName = TSingleton<GoldBoxMgr>.S.BoxObjName;
			}

			return cutObjName;

		}

		private string GetBoardName()
		{
			return TDShopConfigTable.GetPrefabName(TSingleton<GameDataMgr>.S.GetShopData().curSelectedBoardId);
		}

		private string GetKnifeModelName(int id)
		{
			return TDShopConfigTable.GetPrefabName(id);
		}

		/// <summary>
		/// 获得刀的位置
		/// </summary>
		public float GetKnifePosZ()
		{
			return m_KnifeController.GetKnifePosZ();
		}

		public void AddSpawnedObj(GameObject go)
		{
			go.transform.parent = CurCutSpawnedObjRoot;
		}

		/// <summary>
		/// Advances one round. The old current object joins the spawned-pieces root, and the
		/// waiting object becomes current and cuttable. Both then slide by the same distance. When
		/// the root's tween completes, OnMoveEnd finishes the swap.
		/// </summary>
		public void ClearAllSpawnedObj()
		{

			try
			{
				m_IsClearingCutObj = true;

				// For example, m_NextCutObjPos.x = -6 gives moveDistance = 6. SetRelative then
				// moves the incoming object from -6 to 0, and moves the old root 6 units on.
				float moveDistance = -m_NextCutObjPos.x;
				if (AbTestActor.IsInGarageSystemTest())
				{
					moveDistance = -m_NextCutObjPos.z;
				}

				float duration = m_CutObjMoveTime;

				// Parenting the old object into the root makes it slide away with its cut pieces,
				// and OnMoveEnd destroys them all together.
				m_CurCutObj.transform.parent = CurCutSpawnedObjRoot;

				m_CurCutObj = m_NextCutObj;

				m_CurCutFoodType = m_CurCutObj.GetComponent<CutObjConfig>().FoodType;
				m_EffectColor = m_CurCutObj.GetComponent<CutObjConfig>().GetEffectColor;

				if (m_CurCutObj.GetComponent<ShatterTool>() != null)
				{
					m_CurCutObj.GetComponent<ShatterTool>().enabled = true;
				}
				else
				{
					foreach (ShatterTool st in m_CurCutObj.GetComponentsInChildren<ShatterTool>())
					{
						st.enabled = true;
					}
				}

				if (AbTestActor.IsInGarageSystemTest())
				{
					m_CurCutObj.transform.DOMoveZ(moveDistance, duration).SetRelative();
				}
				else
				{
					m_CurCutObj.transform.DOMoveX(moveDistance, duration).SetRelative();
				}

				m_LastCutSpawnedObjRoot = CurCutSpawnedObjRoot;
				// Detaches the sliding root. Pieces added during the slide go to a new root
				// instead of being destroyed with the old one.
				CurCutSpawnedObjRoot = null;


				if (m_LastCutSpawnedObjRoot != null)
				{
					if (AbTestActor.IsInGarageSystemTest())
					{
						m_LastCutSpawnedObjRoot.transform.DOMoveZ(moveDistance, duration).SetRelative()
							.OnComplete(() =>
							{
								OnMoveEnd();
							});
					}
					else
					{
						m_LastCutSpawnedObjRoot.transform.DOMoveX(moveDistance, duration).SetRelative()
							.OnComplete(() =>
							{
								OnMoveEnd();
							});
					}
				}
			}
			catch (Exception e)
			{
				Log.e("Error when clear spawn object : " + e.StackTrace + " message:" + e.Message);
			}
		}

		/// <summary>
		/// Destroys the root that slid away and loads a new waiting object. Only then does it clear
		/// the flag, so handlers that ran during the slide could not touch m_NextCutObj.
		/// </summary>
		private void OnMoveEnd()
		{
			GameObject.Destroy(m_LastCutSpawnedObjRoot.gameObject);
			m_LastCutSpawnedObjRoot = null;

			LoadNextCutObj();

			m_IsClearingCutObj = false;

			// 等待上个切割道具移出之后再重设切盘道具
			if (m_NeedReloadCurCutObj)
			{
				m_NeedReloadCurCutObj = false;
				GameObject.Destroy(m_CurCutObj);
				m_CurCutObj = null;
				LoadCurCutObj();
			}
		}

		public bool IsInAuto()
		{
			return true;
		}

		/// <summary>
		/// True while the current object's name contains the box prefab name and the box is not yet
		/// open.
		/// </summary>
		public bool IsCuttingBox()
		{
			if (m_CurCutObj != null && m_CurCutObj.name.Contains(TSingleton<GoldBoxMgr>.S.BoxObjName) && !TSingleton<GoldBoxMgr>.S.IsOpened)
			{
				return true;
			}
			return false;
		}

		public float GetKnifeAutoCutTime()
		{
			return m_AutoCutTime;
		}

		/// <summary>
		/// Remaining fraction of the full auto-cut time for the current endurance level. For
		/// example, 1.5 s left of 3 s gives 0.5.
		/// </summary>
		public float GetKnifeAutoCutTimePercent()
		{
			float total = TDKnifeEnduranceTable.GetAutoTime(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel);
			return m_AutoCutTime / total;
		}

		/// <summary>
		/// Distance the knife has moved along z since it was loaded.
		/// </summary>
		public float GetKnifeDeltaPosZ()
		{
			return m_KnifeController.GetView().transform.position.z - m_KnifeInitPos.z;
		}

		#region IInputObserver
		public void On_LongTap(Gesture gesture)
		{
		}

		public void On_TouchDown(Gesture gesture)
		{
		}

		/// <summary>
		/// Touches over UI are ignored. Any other touch refills the auto-cut timer to the full time
		/// for the endurance level and starts the knife's boost move.
		/// </summary>
		public void On_TouchStart(Gesture gesture)
		{
			if(!gesture.IsOverUIElement())
			{
				m_AutoCutTime = TDKnifeEnduranceTable.GetAutoTime(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel);
				EventSystem.S.Send(EventID.OnRefreshClick);

				m_KnifeController.StartBoostMove();

				if (m_KnifeController.IsCutting())
				{
					TSingleton<AchievementMgr>.S.OnClick();
				}

				if(IsCuttingBox())
				{
					RaycastHit hit;
					// Casts a ray from the main camera through the touch point. The box opens only
					// if the hit object's name contains the box prefab name.
					if (Physics.Raycast(Camera.main.ScreenPointToRay(gesture.position), out hit))
					{
						if(hit.transform != null && hit.transform.name.Contains(TSingleton<GoldBoxMgr>.S.BoxObjName))
						{
							TSingleton<GoldBoxMgr>.S.Open();
						} 
					}
				}

				TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_CountPlayerAction("PlayerClick", 1);
			}
		}

		public void On_TouchUp(Gesture gesture)
		{
		}
		#endregion

		public void On_Swipe(Gesture gesture)
		{
		}

		public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
		{
		}
	}
}
