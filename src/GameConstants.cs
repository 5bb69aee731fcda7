/*
 * Process-wide static state shared across scripts and scene loads. None of it is saved to disk
 * except difference, which DataMaster writes to PlayerPrefs.
 */
using UnityEngine;
using System;
public class GameConstants
{
    public static int TotalLevels = 10;
    public static int currentLevel;
    public static bool isJoystick = true;
    public static bool PlayLevel;
    public static bool TakeToSs;
    public static bool isWatchVideoLevel;
    public static bool takeToMm;
    public static bool gameJustStarted;
    public static bool levelComplete;
    public static bool levelFailed;
    public static int currentRobot;
    public static bool addCoins;
    public static int reasonOfFailure;
    public static bool isShowingWarning;
    /// <summary>
    /// Session start time as DateTime.ToBinary, set once per process.
    /// </summary>
    public static long gameStartTime;
    public static TimeSpan difference;
    public static bool isFlying;
    public static bool isFps;
    public static float hitPointsLeft;
    public static bool updateTimeSpan;
}
