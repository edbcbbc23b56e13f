// Stand-in for IIS's Microsoft.Web.Administration (IIS is a host these machines lack): the
// application host configuration, its sections kept in memory by section path and location.
using System.Collections.Generic;

namespace Microsoft.Web.Administration
{
    public class Configuration
    {
        private readonly Dictionary<(string, string), ConfigurationSection> sections = new Dictionary<(string, string), ConfigurationSection>();

        /// <summary>
        /// Returns the one section kept for this section path and location.
        /// </summary>
        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            if (!sections.TryGetValue((sectionPath, locationPath), out ConfigurationSection section))
            {
                section = new ConfigurationSection();
                sections[(sectionPath, locationPath)] = section;
            }

            return section;
        }
    }

    public class ConfigurationElement
    {
        private readonly Dictionary<string, object> attributes = new Dictionary<string, object>();

        public object this[string attributeName]
        {
            get => attributes.TryGetValue(attributeName, out object value) ? value : null;
            set => attributes[attributeName] = value;
        }
    }

    public class ConfigurationSection : ConfigurationElement
    {
    }
}
