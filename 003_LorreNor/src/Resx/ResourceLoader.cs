using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace LorreNor.Resx
{
    public class ResourceLoader
    {
        private readonly ResourceManager manager;
        private readonly List<StringResource> resources = new List<StringResource>();
        private CultureInfo cultureInfo;
        public ResourceLoader(ResourceManager resourceManager)
        {
            manager = resourceManager;
            // The last loader constructed becomes Instance.
            Instance = this;
            this.cultureInfo = System.Globalization.CultureInfo.CurrentUICulture;
        }
        public static ResourceLoader Instance { get; private set; }
        public StringResource this[string key] => GetString(key);

        /// <summary>
        /// Every call adds a new tracked entry, even for a repeated key, so the list grows with
        /// each lookup and all entries stay alive.
        /// </summary>
        public StringResource GetString(string resourceName)
        {
            var stringValue = manager.GetString(resourceName, cultureInfo);
            var stringResource = new StringResource(resourceName, stringValue);
            this.resources.Add(stringResource);

            return stringResource;
            
        }
        /// <summary>
        /// Re-reads every tracked entry in the new culture, and each Value set notifies its
        /// bindings.
        /// </summary>
        public void SetCultureInfo(System.Globalization.CultureInfo cultureInfo)
        {
            this.cultureInfo = cultureInfo;
            // A copy is walked, because the bindings that re-read their text add entries.
            foreach (var resource in this.resources.ToArray())
            {
                resource.Value = manager.GetString(resource.Key, cultureInfo);
            }
        }
        public System.Globalization.CultureInfo GetCultureInfo()
        {
            return cultureInfo;
        }
    }
}
