// Stand-in for UnityEngine.GameObject: a named node with components, a Transform and an active
// state; its scripts get Unity's messages from the player loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;

        public GameObject(string name) : this(name, false)
        {
        }

        /// <summary>
        /// UI objects carry a RectTransform. An object made while a view is loaded is an asset:
        /// it stays out of the scene until it is instantiated.
        /// </summary>
        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            m_IsAsset = View.IsBuilding;
            AddComponentInternal(rectTransform ? typeof(RectTransform) : typeof(Transform));
            if (!m_IsAsset)
            {
                Player.Register(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf != value)
            {
                m_ActiveSelf = value;
                Player.RefreshActive(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = AddComponentInternal(type);
            Player.RefreshActive(this);
            return component;
        }

        internal Component AddComponentInternal(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            if (component is MonoBehaviour && !m_IsAsset)
            {
                Player.Register((MonoBehaviour)component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (!component.m_Destroyed && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Unity gives a component here only if it sits on an active GameObject. This stub takes
        /// the first match from the full walk below, so the match can come from an inactive object.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>
        /// Unity's parameterless GetComponentsInChildren leaves out inactive GameObjects unless
        /// includeInactive is true. This stub collects from every object in the subtree whatever
        /// its active state, searching the object itself first and then each child depth-first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found)
        {
            foreach (Component component in go.m_Components)
            {
                if (!component.m_Destroyed && component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            foreach (Transform child in go.transform.m_Children)
            {
                Collect(child.gameObject, found);
            }
        }
    }
}
