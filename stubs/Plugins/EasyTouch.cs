// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the host's `tap` raises a touch start and a
// touch up with a gesture that knows whether it began over a UI object.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 position;
        public Vector2 startPosition;
        internal bool m_OverUI;

        public bool IsOverUIElement()
        {
            return m_OverUI;
        }
    }

    public class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchUpHandler On_TouchUp;

        internal static void Tap(Gesture gesture)
        {
            if (On_TouchStart != null)
            {
                On_TouchStart(gesture);
            }
            if (On_TouchUp != null)
            {
                On_TouchUp(gesture);
            }
        }

        internal static void Reset()
        {
            On_TouchStart = null;
            On_TouchUp = null;
        }
    }
}
