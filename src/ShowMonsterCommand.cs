/*
 * A guide step whose parameter, start, finish and touch handlers all have empty bodies, so it
 * performs no action of its own.
 */
using HedgehogTeam.EasyTouch;
using Qarth;
using UnityEngine;
using UnityEngine.Events;

namespace SydaTia.Game
{
    public class ShowMonsterCommand : AbstractGuideCommand

    {
        public override void SetParam(object[] pv)
        {

        }
        protected override void OnStart()
        {
            
        }

        protected override void OnFinish(bool forceClean)
        {

        }

        private void OnTouchStart(Gesture ges)
        {
        }

    }
}
