using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one service per type so other objects can look it up; a later Add replaces an earlier one.
/// </summary>
public static class Locator
{
    private static readonly Dictionary<System.Type, Component> services =
        new Dictionary<System.Type, Component>();

    /// <summary>
    /// A persistent service keeps its GameObject across scene loads.
    /// </summary>
    public static void Add<T>(T service, bool persistent) where T : Component
    {
        services[typeof(T)] = service;
        if (persistent)
            Object.DontDestroyOnLoad(service.gameObject);
    }

    /// <summary>
    /// Returns null when no service of that type was added.
    /// </summary>
    public static T Get<T>() where T : Component
    {
        return services.TryGetValue(typeof(T), out var service) ? (T) service : null;
    }
}
