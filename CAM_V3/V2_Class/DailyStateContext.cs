/*
 * Keeps a string dictionary that is loaded lazily from a JSON file in the current directory and
 * written back by Save. Get and Add work only in memory, and Add sets a changed flag; Save writes
 * the file only when that flag is set or isForce is true, then clears the flag. All three lock the
 * same constant string, so their calls never overlap.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace CAMV2.V2_Class
{
    /// <summary>Per-day tracking state kept on disk (dailystate.json beside the exe).</summary>
    public static class DailyStateContext
    {
        private const string FileName = "dailystate.json";
        private static Dictionary<string, string> _state;
        private static bool _isChanged;

        private static Dictionary<string, string> State
        {
            get
            {
                // A missing file, or one holding JSON null, gives an empty dictionary; a file that
                // fails to parse throws here on first use.
                if (_state == null)
                    _state = (File.Exists(FileName) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FileName)) : null) ?? new Dictionary<string, string>();
                return _state;
            }
        }

        public static string Get(string key)
        {
            lock (FileName)
            {
                string value;
                return State.TryGetValue(key, out value) ? value : null;
            }
        }

        public static void Add(string key, string value)
        {
            lock (FileName)
            {
                State[key] = value;
                _isChanged = true;
            }
        }

        public static void Save(bool isForce)
        {
            lock (FileName)
            {
                if (!isForce && !_isChanged) return;
                File.WriteAllText(FileName, JsonConvert.SerializeObject(State));
                _isChanged = false;
            }
        }
    }
}
