// Stand-in for Firebase: Analytics events are logged; Remote Config serves the key=value file named by REMOTE_CONFIG.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { Debug.Log("Analytics event: " + name); }
    }
}

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }
    public enum FetchFailureReason { Invalid, Throttled, Error }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus = LastFetchStatus.Pending;
        public FetchFailureReason LastFetchFailureReason;
        public DateTime ThrottledEndTime;
    }

    public struct ConfigValue
    {
        public string StringValue;
    }

    public static class FirebaseRemoteConfig
    {
        static IDictionary<string, object> defaults = new Dictionary<string, object>();
        static Dictionary<string, string> fetched, active = new Dictionary<string, string>();

        public static ConfigInfo Info { get; } = new ConfigInfo();
        public static IEnumerable<string> Keys { get { return active.Keys; } }

        public static void SetDefaults(IDictionary<string, object> values) { defaults = values; }

        /// <summary>
        /// This stub reads a local file instead of a server and ignores cacheExpiration, so no
        /// fetch is ever throttled as a Firebase fetch can be; when the file or REMOTE_CONFIG is
        /// missing, the task faults.
        /// </summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            string path = Environment.GetEnvironmentVariable("REMOTE_CONFIG");
            if (!File.Exists(path))
            {
                Info.LastFetchStatus = LastFetchStatus.Failure;
                Info.LastFetchFailureReason = FetchFailureReason.Error;
                return Task.FromException(new IOException("No remote config file: " + path));
            }
            fetched = new Dictionary<string, string>();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int i = line.IndexOf('=');
                if (i > 0 && !line.StartsWith("#"))
                    fetched[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
            Info.LastFetchStatus = LastFetchStatus.Success;
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            if (fetched == null)
                return false;
            active = fetched;
            fetched = null;
            return true;
        }

        public static ConfigValue GetValue(string key)
        {
            string v;
            object d;
            if (!active.TryGetValue(key, out v))
                v = defaults.TryGetValue(key, out d) ? d.ToString() : "";
            return new ConfigValue { StringValue = v };
        }
    }
}
