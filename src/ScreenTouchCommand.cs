/*
 * A guide step that finishes on the next touch anywhere: OnStart subscribes to EasyTouch's
 * touch-start event, OnFinish unsubscribes, and any touch logs and calls FinishStep.
 */
using HedgehogTeam.EasyTouch;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// 引导步骤：点击屏幕继续
    /// </summary>
    public class ScreenTouchCommand : AbstractGuideCommand
    {
        public override void SetParam(object[] pv)
        {
        }

        protected override void OnStart()
        {
            EasyTouch.On_TouchStart += OnTouchStart;
        }

        protected override void OnFinish(bool forceClean)
        {
            // Unsubscribing here stops later touches from finishing the step again.
            EasyTouch.On_TouchStart -= OnTouchStart;
        }

        /// <summary>
        /// 指定位置点击处理
        /// </summary>
        /// <param name="ges">点击事件</param>
        private void OnTouchStart(Gesture ges)
        {
            Log.w("=======screen touched======");
            FinishStep();
        }
    }
}
