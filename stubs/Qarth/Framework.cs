// Stand-in for Qarth's framework pieces: DataDirtyHandler, AbstractModule (OnComAwake when the
// component wakes), SoundButton's default click sound, DayCheckHelper, and the guide: a guide
// command (SetParam, start -> OnStart, FinishStep -> OnFinish) and the runner that runs one step.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Qarth
{
    public class DataDirtyHandler
    {
        private bool m_IsDirty;

        public void SetDataDirty()
        {
            m_IsDirty = true;
        }

        /// <summary>
        /// True if the data changed since the last call.
        /// </summary>
        public bool TakeDataDirty()
        {
            bool dirty = m_IsDirty;
            m_IsDirty = false;
            return dirty;
        }
    }

    public class AbstractModule : MonoBehaviour
    {
        private void Awake()
        {
            OnComAwake();
        }

        protected virtual void OnComAwake()
        {
        }
    }

    public class SoundButton : Button
    {
        public static string defaultClickSound = "";
    }

    public class DayCheckHelper
    {
    }

    public abstract class AbstractGuideCommand
    {
        private Action<AbstractGuideCommand> m_OnFinished;
        private bool m_Finished;

        public virtual void SetParam(object[] param)
        {
        }

        internal void Start(Action<AbstractGuideCommand> onFinished)
        {
            m_OnFinished = onFinished;
            OnStart();
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnFinish(bool forceClean)
        {
        }

        public void FinishStep()
        {
            if (!m_Finished)
            {
                m_Finished = true;
                OnFinish(false);
                m_OnFinished(this);
            }
        }
    }

    /// <summary>
    /// Runs one guide step of the named command class; the guide ends when the step finishes.
    /// </summary>
    public static class GuideRunner
    {
        public static void Run(string className)
        {
            Type type = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type candidate in assembly.GetTypes())
                {
                    if (candidate.Name == className && typeof(AbstractGuideCommand).IsAssignableFrom(candidate) && !candidate.IsAbstract)
                    {
                        type = candidate;
                    }
                }
            }
            if (type == null)
            {
                Log.e("Guide: no step named " + className);
                return;
            }
            AbstractGuideCommand step = (AbstractGuideCommand)Activator.CreateInstance(type);
            step.SetParam(new object[0]);
            Log.i("Guide: step " + className + " started");
            step.Start(s => Log.i("Guide: step " + className + " finished, guide done"));
        }
    }
}
