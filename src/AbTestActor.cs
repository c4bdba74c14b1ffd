/*
 * Fixed answers for A/B test switches: every method except IsSpecialEventOpen returns a constant,
 * and that one reads the special_event value from ABTestMgr_CHS's remote config.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{

/// <summary>
/// Serializable pair of a remote config key with its default value and candidate values;
/// TableRemotePair adds a table class name.
/// </summary>
[Serializable]
    public class RemotePair
    {
        public RemoteConfigKey key;
        public string defaultValue;
        public List<string> values;
    }

    [Serializable]
    public class TableRemotePair
    {
        public RemoteConfigKey key;
        public string tableClassName;
        public string defaultValue;
        public List<string> values;
    }

    [Serializable]
    public class AbTestActor
    {
        public static void ModifyDefineValue()
        {
        }

        public static bool IsInBoxSegmentTest()
        {
            return true;
        }

        public static bool IsInPrestigeRemoveTest()
        {
            return true;
        }

        public static int GeBoostSpeedTestValue()
        {
            return 90;
        }

        /// <summary>
        /// OnTrialMgr takes this as the trial length in seconds.
        /// </summary>
        public static int GeTrialTestValue()
        {
            return 60;
        }

        public static bool IsWheelChange()
        {
            return true;
        }

        public static bool IsMoneyBoxChange()
        {
            return true;
        }

        /// <summary>
        /// True makes OnTrialMgr open TryNewFinishPanelNew when a trial ends.
        /// </summary>
        public static bool IsTrialChange()
        {
             return true;
        }

        public static bool IsInGarageSystemTest()
        {
            return true;
        }

        public static bool IsSpecialEventOpen()
        {
            string enableSpecialEvent = TMonoSingleton<ABTestMgr_CHS>.S.GetValueString(RemoteConfigKey.special_event.ToString());
            // Only the exact strings "true" and "True" open the event; "TRUE", null or any other
            // value gives false.
            if (enableSpecialEvent == "true" || enableSpecialEvent == "True")
                return true;
            else
                return false;
        }
    }
}
