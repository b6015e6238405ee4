using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace ProTrade.Droid
{
    /// <summary>
    /// Key/value store of the app's settings, kept as one JSON file in the app's data folder. Every
    /// instance over the same file sees the others' saves; a save writes the whole file.
    /// </summary>
    public class Preferences
    {
        private static readonly object fileLock = new object();
        private readonly string filePath;

        public Preferences(string filePath)
        {
            this.filePath = filePath;
        }

        public Preferences() : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ProTrade.preferences.json"))
        {
        }

        public string GetData(string key, string defaultValue = null)
        {
            lock (fileLock)
            {
                return Read().TryGetValue(key, out string value) ? value : defaultValue;
            }
        }

        /// <summary>
        /// Values are kept as text (true as "True"); a null value removes the key.
        /// </summary>
        public void SaveData(string key, object value, object unused = null)
        {
            lock (fileLock)
            {
                Dictionary<string, string> values = Read();
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value.ToString();
                }
                string directory = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                string tempPath = filePath + ".tmp";
                File.WriteAllText(tempPath, JsonConvert.SerializeObject(values, Formatting.Indented));
                if (File.Exists(filePath))
                {
                    File.Replace(tempPath, filePath, null);
                }
                else
                {
                    File.Move(tempPath, filePath);
                }
            }
        }

        /// <summary>
        /// An index slot ("primaryExchange", "secondryExchange") holds "indexName-exchange".
        /// </summary>
        public void SaveExchanges(string indexName, string exchange, string slotKey, object unused = null)
        {
            SaveData(slotKey, indexName + "-" + exchange);
        }

        public string GetExchange(string key)
        {
            return GetData(key);
        }

        private Dictionary<string, string> Read()
        {
            if (!File.Exists(filePath))
            {
                return new Dictionary<string, string>();
            }
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(filePath)) ?? new Dictionary<string, string>();
        }
    }
}
