// Stand-in for Qarth's Log: each message is printed by the host with its level tag.
using UnityEngine;

namespace Qarth
{
    public static class Log
    {
        public static void i(object msg)
        {
            Player.Print("[I] " + msg);
        }

        public static void w(object msg)
        {
            Player.Print("[W] " + msg);
        }

        public static void e(object msg)
        {
            Player.Print("[E] " + msg);
        }
    }
}
