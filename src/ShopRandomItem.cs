/*
 * A shop entry that lets the player pick a random food or knife instead of a specific item. Init
 * reads the current pick from the shared shop data, shows either the in-use or the use marker, and
 * wires both buttons to RandomButtonClick. That method stores the random ID as the pick, sets the
 * matching random flag and broadcasts OnNewItemSelected. Each instance listens for that event,
 * rereads the pick from shop data and refreshes, so the marker follows picks made elsewhere in the
 * shop; OnDestroy removes the listener.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ShopRandomItem : MonoBehaviour
    {
        public enum RandomType
        {
            FoodRandom,
            KnifeRandom
        }

        [SerializeField] private Text m_randomText;
        [SerializeField] private Text m_inUseText;
        [SerializeField] private RandomType m_randomType;

        [SerializeField] private Button m_useBtn;
        [SerializeField] private Button m_iconBtn;

        [SerializeField] private GameObject m_InUseObj;
        [SerializeField] private GameObject m_UseObj;

        /// <summary>
        /// Last pick read from shop data; Refresh compares it with m_randomID to choose which
        /// marker shows.
        /// </summary>
        private int m_currentID;
        private int m_randomID;
        private ShopData m_shopData;

        void Start()
        {
            Init();
        }

        private void Init()
        {
            
            m_randomText.text = TDLanguageTable.Get("shop_random");
            m_inUseText.text = TDLanguageTable.Get("shop_inuse");

            m_shopData = TSingleton<GameDataMgr>.S.GetShopData();
            // m_randomID is the ID stored as the selection for the random choice: 1000 for food
            // and 2000 for knife. Refresh compares it with the current pick.
            switch (m_randomType)
            {
                case RandomType.FoodRandom:
                    m_randomID = 1000;
                    m_currentID = m_shopData.curSelectedFoodId;
                    break;
                case RandomType.KnifeRandom:
                    m_randomID = 2000;
                    m_currentID = m_shopData.curSelectedKnifeId;
                    break;
            }

            // Refresh relies on the IDs set by the switch above; for an enum value the switch does
            // not list, both stay 0, compare equal, and the in-use marker shows.
            Refresh();

            m_useBtn.onClick.AddListener(() => { RandomButtonClick(); });
            m_iconBtn.onClick.AddListener(() => { RandomButtonClick(); });


            TSingleton<EventSystem>.S.Register(EventID.OnNewItemSelected, HandleEvent);
        }

        void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnNewItemSelected, HandleEvent);
        }

        private void Refresh()
        {
            // Exactly one of the two objects is active: for food random, curSelectedFoodId 1000
            // shows in-use, and any other ID shows use.
            m_InUseObj.SetActive(m_randomID == m_currentID);
            m_UseObj.SetActive(!(m_randomID == m_currentID));
        }


        private void HandleEvent(int key, params object[] param)
        {
            if (key == (int) EventID.OnNewItemSelected)
            {
                if (m_randomType == RandomType.FoodRandom)
                {
                    m_currentID = m_shopData.curSelectedFoodId;
                }
                else if (m_randomType == RandomType.KnifeRandom)
                {
                    m_currentID = m_shopData.curSelectedKnifeId;
                }

                Refresh();
            }
        }

        private void RandomButtonClick()
        {
            if (m_randomType == RandomType.FoodRandom)
            {
                m_shopData.OnFoodSelected(m_randomID);
                m_shopData.selectRandomFood = true;
            }
            else if (m_randomType == RandomType.KnifeRandom)
            {
                m_shopData.OnKnifeSelected(m_randomID);
                m_shopData.selectRandomKnife = true;
            }

            TSingleton<EventSystem>.S.Send(EventID.OnNewItemSelected, 0);
            // Refresh here uses m_currentID as last read; HandleEvent rereads it from shop data
            // whenever the event arrives.
            Refresh();
        }
    }
}
