// Stand-in for the Xam.Plugins.Settings package (not served here): the app's settings, kept as on
// Android in a shared-preferences file in the app's data folder, so they outlive a restart.
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only string values can be read and written through this stub's interface, unlike the
    /// plugin's ISettings, which also has overloads for int, bool, long, double, decimal, DateTime
    /// and Guid, and has Contains and Clear as well.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        void Remove(string key, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsImplementation();

        class SettingsImplementation : ISettings
        {
            static readonly object gate = new object();

            static string PathOf(string fileName)
            {
                return Path.Combine(Android.StandIn.AndroidSystem.AppDataDirectory, "shared_prefs", (fileName ?? "Settings") + ".xml");
            }

            static XElement Load(string path)
            {
                return File.Exists(path) ? XElement.Load(path) : new XElement("map");
            }

            static XElement Find(XElement map, string key)
            {
                return map.Elements("string").FirstOrDefault(e => (string)e.Attribute("name") == key);
            }

            public string GetValueOrDefault(string key, string defaultValue, string fileName = null)
            {
                lock (gate)
                {
                    var entry = Find(Load(PathOf(fileName)), key);
                    return entry == null ? defaultValue : entry.Value;
                }
            }

            public bool AddOrUpdateValue(string key, string value, string fileName = null)
            {
                lock (gate)
                {
                    var path = PathOf(fileName);
                    var map = Load(path);
                    var entry = Find(map, key);
                    if (entry == null)
                        map.Add(new XElement("string", new XAttribute("name", key), value ?? ""));
                    else if (entry.Value == (value ?? ""))
                        return false;
                    else
                        entry.Value = value ?? "";
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    map.Save(path);
                    return true;
                }
            }

            public void Remove(string key, string fileName = null)
            {
                lock (gate)
                {
                    var path = PathOf(fileName);
                    var map = Load(path);
                    var entry = Find(map, key);
                    if (entry == null)
                        return;
                    entry.Remove();
                    map.Save(path);
                }
            }
        }
    }
}
