// Stand-in for Qarth's singletons: TSingleton<T> (one plain instance, made on first use) and
// TMonoSingleton<T> (the component already in the scene, or a new GameObject carrying it).
using UnityEngine;

namespace Qarth
{
    public class TSingleton<T> where T : TSingleton<T>, new()
    {
        private static T s_Instance;
        private static bool s_ResetHooked;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    if (!s_ResetHooked)
                    {
                        s_ResetHooked = true;
                        Player.OnReset += () => s_Instance = null;
                    }
                    s_Instance = new T();
                }
                return s_Instance;
            }
        }
    }

    public class MonoSingleton : MonoBehaviour
    {
        /// <summary>
        /// Set once the app is quitting.
        /// </summary>
        public static bool isApplicationQuit;
    }

    public abstract class TMonoSingleton<T> : MonoSingleton where T : TMonoSingleton<T>
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = Object.FindObjectOfType<T>();
                    if (s_Instance == null)
                    {
                        s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return s_Instance;
            }
        }
    }
}
