// Stand-in for the ad SDK's start-up, which cannot be had here (there is no ad network): its load
// happens at its first use and reads sdk.cfg; ok is whether it could.
using System;
using System.Collections.Generic;
using System.Globalization;
using GBNAPI;

public static class GBNHZinit
{
    private static bool? loaded;
    private static readonly List<Action<bool>> listeners = new List<Action<bool>>();

    private static bool Load()
    {
        if (loaded == null)
        {
            loaded = SDKInfo.Load();
            foreach (Action<bool> listener in listeners.ToArray()) listener(loaded.Value);
            listeners.Clear();
        }
        return loaded.Value;
    }

    /// <summary>
    /// Called when the load ends; a listener added after that is called at once with the same ok.
    /// </summary>
    public static void AddOnLoadListener(Action<bool> listener)
    {
        if (loaded == null)
        {
            listeners.Add(listener);
            Load();
        }
        else
        {
            listener(loaded.Value);
        }
    }

    public static void RemoveOnLoadListener(Action<bool> listener)
    {
        listeners.Remove(listener);
    }

    /// <summary>
    /// The number set for the key, 0 when it is missing.
    /// </summary>
    public static float GetDelay(string key)
    {
        float value;
        return Load() && float.TryParse(SDKInfo.GetKey(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
    }
}
