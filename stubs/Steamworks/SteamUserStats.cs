// Stands in for Steamworks.NET's Steam client API (namespace Steamworks): a running, signed-in
// Steam client that keeps this run's stats and achievements in memory. Requests are answered at
// once; the global stats are what this client has set; StoreStats logs what it uploads (the stats
// set and the achievements newly set since the last store); the store overlay only logs what it
// would open. Resetting the frame loop forgets the stats and achievements.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public struct AppId_t
    {
        internal readonly uint m_AppId;

        public AppId_t(uint value) => m_AppId = value;
    }

    public struct SteamAPICall_t
    {
        internal readonly ulong m_SteamAPICall;

        internal SteamAPICall_t(ulong value) => m_SteamAPICall = value;
    }

    public enum EOverlayToStoreFlag
    {
        k_EOverlayToStoreFlag_None = 0,
        k_EOverlayToStoreFlag_AddToCart = 1,
        k_EOverlayToStoreFlag_AddToCartAndShow = 2,
    }

    public static class SteamUserStats
    {
        static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        static readonly HashSet<string> achievements = new HashSet<string>();
        static readonly List<string> unstored = new List<string>();
        static ulong lastCall;

        static SteamUserStats() => FrameLoop.Resetting += () =>
        {
            stats.Clear();
            achievements.Clear();
            unstored.Clear();
        };

        public static bool RequestCurrentStats() => true;

        public static SteamAPICall_t RequestGlobalStats(int nHistoryDays) => new SteamAPICall_t(++lastCall);

        /// <summary>A stat never set reads 0.</summary>
        public static bool GetStat(string pchName, out int pData)
        {
            stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            stats[pchName] = nData;
            unstored.Add("stat " + pchName + " = " + nData);
            return true;
        }

        public static bool GetGlobalStat(string pchStatName, out long pData)
        {
            pData = stats.TryGetValue(pchStatName, out int value) ? value : 0;
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            // An achievement already set stays set and is not uploaded again.
            if (achievements.Add(pchName)) unstored.Add("achievement " + pchName);
            return true;
        }

        public static bool StoreStats()
        {
            if (unstored.Count > 0) Debug.Log("Steam stats stored: " + string.Join(", ", unstored));
            unstored.Clear();
            return true;
        }
    }

    public static class SteamUtils
    {
        public static bool IsAPICallCompleted(SteamAPICall_t hSteamAPICall, out bool pbFailed)
        {
            pbFailed = false;
            return true;
        }

        public static bool IsSteamRunningOnSteamDeck() => false;
    }

    public static class SteamFriends
    {
        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag) =>
            Debug.Log("Steam overlay: store page of app " + nAppID.m_AppId + " (" + eFlag + ")");
    }
}
