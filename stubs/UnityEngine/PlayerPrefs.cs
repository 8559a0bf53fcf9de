// Part of the plain Unity stand-in: PlayerPrefs, kept in the plain text file FilePath (in memory only when it is null).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string filePath;

        // Setting it loads that file (missing = empty). A line: type letter (i or s), tab, key, tab, value; key and value URI-escaped.
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                values.Clear();
                if (filePath == null || !File.Exists(filePath))
                {
                    return;
                }
                foreach (string line in File.ReadAllLines(filePath))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3)
                    {
                        continue;
                    }
                    string key = Uri.UnescapeDataString(parts[1]);
                    string text = Uri.UnescapeDataString(parts[2]);
                    if (parts[0] == "i")
                    {
                        values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        values[key] = text;
                    }
                }
            }
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        // A key that holds another type gives the default, as in Unity.
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            Write();
        }

        // Every change is written at once.
        public static void Save()
        {
        }

        static void Write()
        {
            if (filePath == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> e in values)
            {
                lines.Add((e.Value is int ? "i" : "s") + "\t" + Uri.EscapeDataString(e.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(e.Value, CultureInfo.InvariantCulture)));
            }
            File.WriteAllLines(filePath, lines.ToArray());
        }
    }
}
