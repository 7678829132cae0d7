using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's custom analytics events; the scene's one instance is reached through Instance.
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
    public static AnalyticsManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Records that a rewarded video was watched to unlock this weapon.
    /// </summary>
    public void SendPowerUpVideoForWeapons(PowerUps weapon)
    {
        Analytics.CustomEvent("PowerUpVideoForWeapons",
            new Dictionary<string, object> { { "weapon", weapon.ToString() } });
    }
}
