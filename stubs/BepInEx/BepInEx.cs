// Stand-in for the BepInEx mod loader, the host that starts the plug-in: the plug-in base class, its
// attribute and a config file kept in memory.
using System.Collections.Generic;
using BepInEx.Configuration;
using UnityEngine;

namespace BepInEx
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class BepInPlugin : System.Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
        }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        public ConfigFile Config { get; } = new();
    }
}

namespace BepInEx.Configuration
{
    public sealed class ConfigFile
    {
        private readonly Dictionary<(string, string), object> m_entries = new();

        /// <summary>Binding the same section and key again gives the same entry.</summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            if (!m_entries.TryGetValue((section, key), out object entry))
            {
                m_entries[(section, key)] = entry = new ConfigEntry<T> { Value = defaultValue };
            }
            return (ConfigEntry<T>)entry;
        }
    }

    public sealed class ConfigEntry<T>
    {
        public T Value { get; set; }
    }
}
