/*
 * Fans EasyTouch touch-start and touch-up events out to registered observers. The singleton's
 * constructor hooks both EasyTouch events once, and AddTouchObserver and RemoveTouchObserver edit
 * one shared list that each dispatch walks.
 */
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Hands every EasyTouch touch to each observer, in the order they were added.
    /// </summary>
    public class InputMgr : TSingleton<InputMgr>
    {
        private readonly List<IInputObserver> m_Observers = new List<IInputObserver>();

        public InputMgr()
        {
            EasyTouch.On_TouchStart += OnTouchStart;
            EasyTouch.On_TouchUp += OnTouchUp;
        }

        public void AddTouchObserver(IInputObserver observer)
        {
            // Duplicates are skipped, so an observer gets each touch once.
            if (!m_Observers.Contains(observer))
            {
                m_Observers.Add(observer);
            }
        }

        public void RemoveTouchObserver(IInputObserver observer)
        {
            m_Observers.Remove(observer);
        }

        private void OnTouchStart(Gesture gesture)
        {
            // Iterates a copy so a handler may add or remove observers without breaking the loop
            // mid-dispatch.
            foreach (IInputObserver observer in m_Observers.ToArray())
            {
                observer.On_TouchStart(gesture);
            }
        }

        private void OnTouchUp(Gesture gesture)
        {
            foreach (IInputObserver observer in m_Observers.ToArray())
            {
                observer.On_TouchUp(gesture);
            }
        }
    }
}
