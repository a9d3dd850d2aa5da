// A plain stand-in for the BepInEx mod loader: the plugin base class with its Info and settings file, the
// plugin attributes, and log sources that write to the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace BepInEx
{
    public class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            Info = new PluginInfo { Location = GetType().Assembly.Location };
            // The path is relative to the working directory here; in BepInEx it is built from
            // Paths.ConfigPath.
            Config = new Configuration.ConfigFile(Path.Combine("BepInEx", "config", GetType().GetCustomAttribute<BepInPlugin>().GUID + ".cfg"));
        }

        public PluginInfo Info { get; }
        public Configuration.ConfigFile Config { get; }
    }

    public class PluginInfo
    {
        public string Location { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// Name and Version are dropped here, while BepInEx keeps both and parses Version.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version) { this.GUID = GUID; }

        public string GUID { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public BepInDependency(string DependencyGUID) { }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly string path;

        public ConfigFile(string path) { this.path = path; }

        // The value that the file holds for the key in its section, else the default, written there with its description.
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var lines = File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
            int start = lines.FindIndex(l => l.Trim() == $"[{section}]");
            if (start < 0)
            {
                lines.Add($"[{section}]");
                start = lines.Count - 1;
            }
            int end = lines.FindIndex(start + 1, l => l.TrimStart().StartsWith("["));
            end = end < 0 ? lines.Count : end;
            var setting = lines.GetRange(start + 1, end - start - 1).Select(l => l.Split('=', 2)).FirstOrDefault(s => s.Length == 2 && s[0].Trim() == key);
            if (setting != null)
            {
                return new ConfigEntry<T> { Value = (T)Convert.ChangeType(setting[1].Trim(), typeof(T), CultureInfo.InvariantCulture) };
            }
            lines.InsertRange(end, new[] { "## " + description, $"{key} = {Convert.ToString(defaultValue, CultureInfo.InvariantCulture)}" });
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
            return new ConfigEntry<T> { Value = defaultValue };
        }
    }

    public class ConfigEntry<T>
    {
        /// <summary>
        /// Setting Value here only stores it; in BepInEx, setting Value raises SettingChanged and,
        /// by default, saves the file.
        /// </summary>
        public T Value { get; set; }
    }
}

namespace BepInEx.Logging
{
    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string sourceName) => new ManualLogSource(sourceName);
    }

    public class ManualLogSource
    {
        private readonly string sourceName;

        public ManualLogSource(string sourceName) { this.sourceName = sourceName; }

        public void LogMessage(object data) => Log("Message", data);

        public void LogDebug(object data) => Log("Debug", data);

        public void LogError(object data) => Log("Error", data);

        private void Log(string level, object data) => Console.WriteLine($"[{level}:{sourceName}] {data}");
    }
}
