// A plain stand-in for the BepInEx mod loader: the plugin base class with its Info and settings file, the
// plugin attributes, and log sources that write to the console.
using System;
using UnityEngine;

namespace BepInEx
{
    public class BaseUnityPlugin : MonoBehaviour
    {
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
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) => null;
    }

    public class ConfigEntry<T>
    {
        public T Value { get; set; }
    }
}

namespace BepInEx.Logging
{
    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string sourceName) => new ManualLogSource();
    }

    public class ManualLogSource
    {
        public void LogMessage(object data) { }

        public void LogDebug(object data) { }

        public void LogError(object data) { }
    }
}
