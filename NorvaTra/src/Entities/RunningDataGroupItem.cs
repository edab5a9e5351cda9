/*
 * Wraps one running-data section whose register items arrive as raw JSON and exposes them as a
 * typed object picked by the section name. Each typed view is converted on first read and cached,
 * so giving RegisterItems a new non-null value later does not refresh it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NorvaTra.Entities
{
    public class RunningDataGroupItem
    {
        private BasicRegisterItems basic;

        private ExtendsRegisterItems extends;
        public string SectionName { get; set; }

        [JsonProperty(PropertyName = "RegisterItems")]
        public JObject RegisterItems { get; set; }

        public BasicRegisterItems Basic
        {
            get
            {
                if (RegisterItems == null)
                {
                    return null;
                }

                // Any other section name, null included, yields null here even when items exist.
                if (this.SectionName == "RunningData.Basic")
                {
                    if (basic == null)
                    {
                        basic = RegisterItems.ToObject<BasicRegisterItems>();
                    }

                    return basic;
                }

                return null;
            }
        }

        public ExtendsRegisterItems Extends
        {
            get
            {
                if (RegisterItems == null)
                {
                    return null;
                }

                // Works like Basic, but only for the extends section name.
                if (this.SectionName == "RunningData.Extends")
                {
                    if (extends == null)
                    {
                        extends = RegisterItems.ToObject<ExtendsRegisterItems>();
                    }

                    return extends;
                }

                return null;
            }
        }

    }
}
