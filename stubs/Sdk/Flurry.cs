// Stand-in for the Flurry analytics service, which cannot be had here: a local event log written
// to the console while logging is enabled.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Analytics
{
    public enum LogLevel
    {
        None,
        All
    }

    public class Flurry : MonoSingleton<Flurry>
    {
        private LogLevel logLevel;
        private readonly Dictionary<string, float> timedEvents = new Dictionary<string, float>();

        public void SetLogLevel(LogLevel level)
        {
            logLevel = level;
        }

        /// <summary>
        /// A session starts when the Android key is not empty.
        /// </summary>
        public void StartSession(string iosKey, string androidKey)
        {
            FlurryAndroid.sessionActive = !string.IsNullOrEmpty(androidKey);
        }

        public EventRecordStatus LogEvent(string name, Dictionary<string, string> parameters)
        {
            if (!FlurryAndroid.sessionActive) return EventRecordStatus.Failed;
            Write(name + " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}");
            return EventRecordStatus.Recorded;
        }

        public EventRecordStatus BeginLogEvent(string name)
        {
            if (!FlurryAndroid.sessionActive) return EventRecordStatus.Failed;
            timedEvents[name] = Time.time;
            Write(name + " began");
            return EventRecordStatus.Recorded;
        }

        public void EndLogEvent(string name)
        {
            float start;
            if (timedEvents.TryGetValue(name, out start) && timedEvents.Remove(name))
            {
                Write(name + " lasted " + (Time.time - start).ToString("0.0") + " s");
            }
        }

        private void Write(string line)
        {
            if (FlurryAndroid.logEnabled && logLevel == LogLevel.All) Debug.Log("Flurry: " + line);
        }
    }

    public static class FlurryAndroid
    {
        internal static bool sessionActive;
        internal static bool logEnabled;
        internal static bool captureUncaughtExceptions;

        /// <summary>
        /// The flag is only stored and nothing here reads it, so no crash is ever reported, unlike
        /// the Flurry SDK, where turning it on reports uncaught exceptions.
        /// </summary>
        public static void SetCaptureUncaughtExceptions(bool capture) { captureUncaughtExceptions = capture; }

        public static void SetLogEnabled(bool enabled) { logEnabled = enabled; }

        public static bool IsSessionActive() { return sessionActive; }
    }
}
