// Stand-in for UnityEngine.Object: names, Unity's null for destroyed objects, Instantiate (a deep
// copy of a GameObject tree with references inside the tree remapped to the copy), Destroy and
// FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return this is Component ? ((Component)this).gameObject.m_Name : m_Name; }
            set
            {
                if (this is Component)
                {
                    ((Component)this).gameObject.m_Name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : (other == null && m_Destroyed);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone(original, parent, worldPositionStays);
        }

        public static void Destroy(Object obj)
        {
            Player.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Player.DestroyNow(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Every scene object is searched here, including inactive ones, whereas Unity's
            // FindObjectOfType skips objects that are not active.
            foreach (GameObject go in Player.SceneObjects())
            {
                T found = go.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        #region Clone

        private static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            // Only a GameObject, or a component on one, can be copied here, and any other Object
            // fails this cast. Unity's Instantiate also copies other objects, such as a
            // ScriptableObject.
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneObjects(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopySerializedFields(pair.Key, pair.Value, map);
                }
            }
            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                root.transform.SetParentInternal(parent, worldPositionStays);
            }
            Player.RefreshActive(root);
            return map[original];
        }

        private static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.m_Components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.AddComponentInternal(component.GetType());
                }
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CloneObjects(child.gameObject, map).transform.SetParentInternal(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// Copies what Unity serializes: public fields and [SerializeField] fields, down the class
        /// chain. Runtime-only state keeps the values a new instance starts with.
        /// </summary>
        private static void CopySerializedFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in SerializedFields(type))
                {
                    field.SetValue(copy, Remap(field.GetValue(source), map));
                }
            }
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                    && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    yield return field;
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            if (value is Array)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(Remap(source.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Any other value is assigned as it is, so a nested class or a Dictionary in a
            // serialized field ends up shared by the original and the copy. Unity copies nested
            // [Serializable] classes by value and does not serialize a Dictionary at all, so the
            // copy keeps its own starting value.
            return value;
        }

        #endregion
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
