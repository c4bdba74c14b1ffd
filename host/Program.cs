// The console program that plays the Unity player's part: it starts the stand-in's player loop
// with GameplayMgr as the start object and feeds it the commands read from standard input.
using System;
using UnityEngine;
using SydaTia.Game;

public static class Program
{
    public static int Main(string[] args)
    {
        return Player.RunConsole(typeof(GameplayMgr), args, Console.In, Console.Out);
    }
}
