/*
 * Keeps settings from a text file of "key = value" lines in memory, skipping '#' comments and '['
 * headers, so keys from all sections share one table. The constructor loads the file, and the
 * typed getters fall back to a caller default when a key is missing or unparsable. Set changes
 * only memory until Save rewrites matching lines in place and appends new keys.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UIMod
{
    public class IniFile
    {
        private string path;

        /// <summary>
        /// GetBool compares the lowercased value to these; any other present value reads as false,
        /// not the default.
        /// </summary>
        private static readonly List<string> boolTrue = new()
        {
            "1",
            "on",
            "true"
        };

        private Dictionary<string, string> values = new();

        public bool Exists => File.Exists(path);

        public IniFile(string path)
        {
            this.path = path;
            Load();
        }

        public void Load()
        {
            // Cleared first so a reload drops keys that are gone from the file.
            values.Clear();
            if (!Exists)
                return;

            foreach (var line in File.ReadAllLines(path))
            {
                var _line = line.Trim();
                if (_line.StartsWith("#")
                    || _line.StartsWith("[")
                    || !_line.Contains("="))
                    continue;

                // Split at the first '=' only: "a = b=c" gives key "a" and value "b=c". A repeated
                // key keeps the last value read.
                var arr = _line.Split(['='], 2);

                var key = arr[0].Trim();
                var value = arr[1].Trim();
                values[key] = value.Trim();
            }
        }

        public T GetEnum<T>(string key, T defaultValue) where T : System.Enum
        {
            return values.TryGetValue(key, out var value)
                ? ParseEnum(value, defaultValue)
                : defaultValue;
        }

        private T ParseEnum<T>(string value, T defaultValue) where T : System.Enum
        {
            try
            {
                // Case-insensitive; a name not in T throws, and the default is returned instead.
                return (T)System.Enum.Parse(typeof(T), value, true);
            }
            catch
            {
                return defaultValue;
            }
        }

        public bool GetBool(string key, bool defaultValue = false)
        {
            return values.TryGetValue(key, out var value)
                ? boolTrue.Contains(value.ToLower())
                : defaultValue;
        }

        public string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var value)
                ? value
                : defaultValue;
        }

        public int GetInt(string key, int defaultValue = 0)
        {
            // Invariant culture keeps parsing locale-independent; text such as "1.5" fails and
            // gives the default.
            return values.TryGetValue(key, out var value)
                && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result)
                ? result
                : defaultValue;
        }

        public float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out var value)
                && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result)
                ? result
                : defaultValue;
        }

        public void Set(string key, bool value)
            => Set(key, value ? "true" : "false");

        public void Set(string key, string value)
            => values[key] = value;

        public void Set(string key, int value)
            => Set(key, value.ToString());

        /// <summary>
        /// Invariant culture so GetFloat reads it back the same way: 0.5 is written as "0.5".
        /// </summary>
        public void Set(string key, float value)
            => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public void Set<T>(string key, T value) where T : System.Enum
            => Set(key, value.ToString());

        public void Save()
        {
            var lines = new List<string>();
            if (Exists)
                lines.AddRange(File.ReadAllLines(path));

            // Keys are removed as they are matched, leaving only the keys still to append; values
            // itself is untouched.
            var copy = new Dictionary<string, string>(values);

            for (int i = 0; i < lines.Count; i++)
            {
                var line = lines[i].Trim();
                if (line.StartsWith("#")
                    || line.StartsWith("[")
                    || !line.Contains("="))
                    continue;

                var key = line.Split(['='], 2)[0].Trim();

                // Removed once matched, so only a key's first line is rewritten, reformatted as
                // "key = value".
                if (copy.TryGetValue(key, out var value))
                {
                    lines[i] = $"{key} = {value}";
                    copy.Remove(key);
                }
            }

            // Unmatched keys go at the end, after whatever section came last.
            foreach (var kvp in copy)
                lines.Add($"{kvp.Key} = {kvp.Value}");

            File.WriteAllLines(path, lines.ToArray());
        }
    }
}
