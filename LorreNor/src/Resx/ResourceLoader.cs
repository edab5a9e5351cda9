/*
 * Hands out shared, observable string entries read from a ResourceManager and can switch all of
 * them to another culture at once. GetString creates one StringResource per key on first request
 * and returns that same object afterwards. SetCultureInfo rewrites the Value of every tracked
 * entry, and each write raises PropertyChanged, so bound text refreshes without rebinding.
 */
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
        /// <summary>
        /// The newest loader constructed becomes Instance. Its culture starts as the current UI
        /// culture until SetCultureInfo is called.
        /// </summary>
        public ResourceLoader(ResourceManager resourceManager)
        {
            manager = resourceManager;
            Instance = this;
            this.cultureInfo = System.Globalization.CultureInfo.CurrentUICulture;
        }
        public static ResourceLoader Instance { get; private set; }
        public StringResource this[string key] => GetString(key);

        /// <summary>
        /// A key already tracked gets its entry back, so the list holds one entry per key.
        /// </summary>
        public StringResource GetString(string resourceName)
        {
            // Lookup is a linear scan by key, so its cost grows with the number of distinct keys
            // ever requested.
            var tracked = this.resources.Find(r => r.Key == resourceName);
            if (tracked != null)
                return tracked;
            var stringValue = manager.GetString(resourceName, cultureInfo);
            var stringResource = new StringResource(resourceName, stringValue);
            this.resources.Add(stringResource);

            return stringResource;
            
        }
        public void SetCultureInfo(System.Globalization.CultureInfo cultureInfo)
        {
            // The new culture is stored first, so keys requested later are also read in it.
            this.cultureInfo = cultureInfo;
            // A copy is walked, in case a binding that re-reads its text adds an entry.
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
