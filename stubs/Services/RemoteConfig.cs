// Stand-in for the remote-config service (ABTestMgr_CHS): values come from the settings the game
// ships (Resources/Config/RemoteConfig.txt, one "key=value" a line); the host can override one
// with --config key=value.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Qarth
{
    public class ABTestMgr_CHS : TMonoSingleton<ABTestMgr_CHS>
    {
        private static readonly Dictionary<string, string> s_Overrides = new Dictionary<string, string>();
        private static bool s_ResetHooked;
        private Dictionary<string, string> m_Values;

        internal static void Override(string key, string value)
        {
            if (!s_ResetHooked)
            {
                s_ResetHooked = true;
                Player.OnReset += s_Overrides.Clear;
            }
            s_Overrides[key] = value;
        }

        /// <summary>
        /// Null for a key that has no value.
        /// </summary>
        public string GetValueString(string key)
        {
            if (m_Values == null)
            {
                m_Values = new Dictionary<string, string>();
                foreach (string line in File.ReadAllLines(Path.Combine(View.ResourcesPath, "Config", "RemoteConfig.txt")))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        m_Values[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                    }
                }
            }
            string value;
            if (s_Overrides.TryGetValue(key, out value) || m_Values.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
