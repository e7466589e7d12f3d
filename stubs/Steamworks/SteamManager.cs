// Stands in for the SteamManager helper script that ships with Steamworks.NET (global namespace):
// here the Steam client is always running and signed in, so Initialized is true.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => true;
}
