// Stand-in for the ad SDK's start-up, which cannot be had here (there is no ad network): its load
// happens at its first use and reads sdk.cfg; ok is whether it could. Each listener is answered on
// a later frame, as an answer from the SDK would come.
using System;
using System.Collections.Generic;
using System.Globalization;
using GBNAPI;

public static class GBNHZinit
{
    private static readonly List<Action<bool>> listeners = new List<Action<bool>>();

    /// <summary>
    /// Called on the next frame with whether the load succeeded, also when it has already ended;
    /// a listener removed before then is not called.
    /// </summary>
    public static void AddOnLoadListener(Action<bool> listener)
    {
        listeners.Add(listener);
        bool ok = SDKInfo.Load();
        NextFrame.Call("GBNHZinit", () =>
        {
            if (listeners.Remove(listener)) listener(ok);
        });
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
        return SDKInfo.Load() && float.TryParse(SDKInfo.GetKey(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
    }
}
