// Stand-in for the company's SDK information (GBNAPI), which cannot be had here: the keys and the
// bundle identifier are read from sdk.cfg beside the binaries, where the SDK's own settings would be.
using System;
using System.Collections.Generic;
using System.IO;

namespace GBNAPI
{
    public static class SDKInfo
    {
        private static Dictionary<string, string> keys;

        /// <summary>
        /// Reads sdk.cfg once (key=value lines); false when it cannot be read.
        /// </summary>
        internal static bool Load()
        {
            if (keys != null) return true;
            string path = Path.Combine(AppContext.BaseDirectory, "sdk.cfg");
            if (!File.Exists(path)) return false;
            keys = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) keys[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            return true;
        }

        /// <summary>
        /// The value of the key, empty when it is missing.
        /// </summary>
        public static string GetKey(string name)
        {
            string value;
            return Load() && keys.TryGetValue(name, out value) ? value : string.Empty;
        }
    }

    public static class CompanyInfo
    {
        public static string bundleIdentifier { get { return SDKInfo.GetKey("bundleIdentifier"); } }
    }
}
