// Stand-in for Qarth's UI framework: UIMgr opens and closes panels by id from a registry that the
// game fills (id -> view), under a UIRoot whose canvas has a camera; AbstractPanel and
// AbstractAnimPanel give panels their hooks (OnUIInit once, then OnPanelOpen and OnOpen on each
// opening; a short hide between OnPanelHideBegin and OnPanelHideComplete).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Qarth
{
    public enum EngineUI
    {
        MaskPanel
    }

    public class UIRoot : MonoBehaviour
    {
        public Canvas rootCanvas
        {
            get { return GetComponent<Canvas>(); }
        }
    }

    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private static readonly Dictionary<int, string> s_Views = new Dictionary<int, string>();
        private readonly List<AbstractPanel> m_Panels = new List<AbstractPanel>();
        private Transform m_Root;
        private int m_SortingOrder;

        /// <summary>
        /// Says which view (a layout under Resources) a panel id opens.
        /// </summary>
        public static void SetPanelView<T>(T uiid, string viewPath) where T : IConvertible
        {
            s_Views[uiid.ToInt32(null)] = viewPath;
        }

        private Transform Root
        {
            get
            {
                if (m_Root == null)
                {
                    GameObject root = new GameObject("UIRoot", true);
                    Camera uiCamera = new GameObject("UICamera").AddComponent<Camera>();
                    root.AddComponent<Canvas>().worldCamera = uiCamera;
                    root.AddComponent<UIRoot>();
                    m_Root = root.transform;
                }
                return m_Root;
            }
        }

        public void OpenPanel<T>(T uiid, params object[] args) where T : IConvertible
        {
            Open(uiid.ToInt32(null), uiid.ToString(), null, args);
        }

        public void OpenTopPanel<T>(T uiid, Action<AbstractPanel> listener = null, params object[] args) where T : IConvertible
        {
            Open(uiid.ToInt32(null), uiid.ToString(), listener, args);
        }

        public void ClosePanelAsUIID<T>(T uiid) where T : IConvertible
        {
            AbstractPanel panel = m_Panels.Find(p => p.m_UIID == uiid.ToInt32(null));
            if (panel != null)
            {
                ClosePanel(panel);
            }
        }

        private void Open(int id, string uiName, Action<AbstractPanel> listener, object[] args)
        {
            string viewPath;
            if (!s_Views.TryGetValue(id, out viewPath))
            {
                Log.e("UIMgr: " + uiName + " has no view");
                return;
            }
            AbstractPanel panel = m_Panels.Find(p => p.m_UIID == id);
            if (panel == null)
            {
                GameObject view = Resources.Load(viewPath) as GameObject;
                if (view == null)
                {
                    Log.e("UIMgr: view " + viewPath + " not found");
                    return;
                }
                GameObject go = UnityEngine.Object.Instantiate(view, Root, false);
                go.name = uiName;
                panel = go.GetComponent<AbstractPanel>();
                panel.m_UIID = id;
                m_Panels.Add(panel);
                panel.OnUIInit();
            }
            else
            {
                panel.transform.SetSiblingIndex(int.MaxValue);
            }
            m_SortingOrder += 10;
            panel.SortingOrder = m_SortingOrder;
            panel.OnPanelOpen(args);
            panel.OnOpen();
            if (listener != null)
            {
                listener(panel);
            }
        }

        internal void ClosePanel(AbstractPanel panel)
        {
            if (m_Panels.Remove(panel))
            {
                panel.UnregisterEvents();
                panel.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(panel.gameObject);
            }
        }
    }

    public abstract class AbstractPanel : MonoBehaviour
    {
        internal int m_UIID;
        protected int m_SortingOrder;
        private readonly List<KeyValuePair<int, OnEvent>> m_Events = new List<KeyValuePair<int, OnEvent>>();

        internal int SortingOrder
        {
            set { m_SortingOrder = value; }
        }

        protected internal virtual void OnUIInit()
        {
        }

        protected internal virtual void OnPanelOpen(params object[] args)
        {
        }

        protected internal virtual void OnOpen()
        {
        }

        public void CloseSelfPanel()
        {
            UIMgr.S.ClosePanel(this);
        }

        /// <summary>
        /// Opens a plain mask behind the panel's content, closed with the panel.
        /// </summary>
        public void OpenDependPanel<T>(T uiid, params object[] args) where T : IConvertible
        {
            OpenDependPanel(uiid, -1, args);
        }

        public void OpenDependPanel<T>(T uiid, int sortingOrder, params object[] args) where T : IConvertible
        {
            foreach (Transform child in transform.m_Children)
            {
                if (child.name == uiid.ToString())
                {
                    return;
                }
            }
            GameObject mask = new GameObject(uiid.ToString(), true);
            mask.transform.SetParent(transform);
            mask.transform.SetSiblingIndex(0);
            mask.AddComponent<Image>();
        }

        public void RegisterEvent<K>(K key, OnEvent fun) where K : IConvertible
        {
            EventSystem.S.Register(key, fun);
            m_Events.Add(new KeyValuePair<int, OnEvent>(key.ToInt32(null), fun));
        }

        public void SendEvent<K>(K key, params object[] args) where K : IConvertible
        {
            EventSystem.S.Send(key, args);
        }

        internal void UnregisterEvents()
        {
            foreach (KeyValuePair<int, OnEvent> pair in m_Events)
            {
                EventSystem.S.UnRegister(pair.Key, pair.Value);
            }
            m_Events.Clear();
        }
    }

    public class AbstractAnimPanel : AbstractPanel
    {
        public const float HideTime = 0.2f;

        private bool m_Hiding;

        protected internal override void OnOpen()
        {
            m_Hiding = false;
        }

        public void HideSelfWithAnim()
        {
            if (!m_Hiding)
            {
                m_Hiding = true;
                OnPanelHideBegin();
                StartCoroutine(Hide());
            }
        }

        private IEnumerator Hide()
        {
            yield return new WaitForSeconds(HideTime);
            OnPanelHideComplete();
        }

        protected virtual void OnPanelHideBegin()
        {
        }

        protected virtual void OnPanelHideComplete()
        {
        }
    }
}
