// Stand-in for Qarth's helpers: time formatting, RandomHelper, CallWithDelay and Timer.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public static class DateFormatHelper
    {
        /// <summary>
        /// mm:ss, or hh:mm:ss from an hour on.
        /// </summary>
        public static string FormatTime(int seconds)
        {
            seconds = Math.Max(seconds, 0);
            return seconds >= 3600
                ? string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60)
                : string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
        }

        /// <summary>
        /// hh:mm:ss.
        /// </summary>
        public static string FormatRemainTime(long seconds)
        {
            seconds = Math.Max(seconds, 0);
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        /// <summary>
        /// The two largest units: "2d 5h", "5h 3m", "3m 10s", "10s".
        /// </summary>
        public static string FormatMaxUnitDayOutTwo(int seconds)
        {
            seconds = Math.Max(seconds, 0);
            int[] values = { seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60, seconds % 60 };
            string[] units = { "d", "h", "m", "s" };
            int first = 0;
            while (first < 3 && values[first] == 0)
            {
                first++;
            }
            return first == 3 ? values[3] + "s" : values[first] + units[first] + " " + values[first + 1] + units[first + 1];
        }
    }

    public static class RandomHelper
    {
        public static int Range(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }
    }

    public static class CustomExtensions
    {
        /// <summary>
        /// Runs the action after the delay in seconds, or in the next frame for a negative delay.
        /// It is dropped if the MonoBehaviour goes first.
        /// </summary>
        public static Coroutine CallWithDelay(this MonoBehaviour mono, Action action, float delay)
        {
            return mono.StartCoroutine(Delay(action, delay));
        }

        private static IEnumerator Delay(Action action, float delay)
        {
            if (delay < 0f)
            {
                yield return null;
            }
            else
            {
                yield return new WaitForSeconds(delay);
            }
            action();
        }
    }

    public delegate void Run<T>(T value);

    public class Timer : TSingleton<Timer>
    {
        private class Entry
        {
            public int id;
            public Run<int> callback;
            public float interval;
            public int repeat;
            public int count;
            public double next;
        }

        private readonly List<Entry> m_Entries = new List<Entry>();
        private int m_NextId;

        public Timer()
        {
            Player.OnFrame += Update;
        }

        /// <summary>
        /// Calls back every interval seconds of game time with the number of calls so far, repeat
        /// times (-1: for ever); returns the timer's id.
        /// </summary>
        public int Post2Really(Run<int> callback, float interval, int repeat)
        {
            Entry entry = new Entry { id = ++m_NextId, callback = callback, interval = interval, repeat = repeat, next = Time.time + interval };
            m_Entries.Add(entry);
            return entry.id;
        }

        private void Update()
        {
            foreach (Entry entry in m_Entries.ToArray())
            {
                if (Time.time >= entry.next - Player.FrameLength / 2)
                {
                    entry.count++;
                    entry.next += entry.interval;
                    if (entry.repeat >= 0 && entry.count >= entry.repeat)
                    {
                        m_Entries.Remove(entry);
                    }
                    entry.callback(entry.count);
                }
            }
        }
    }
}
