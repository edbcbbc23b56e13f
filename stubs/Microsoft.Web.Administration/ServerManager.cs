// Stand-in for IIS's Microsoft.Web.Administration (IIS is a host these machines lack): only the
// members the two installer programs call, with the sites kept in memory by each ServerManager.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Web.Administration
{
    public class ServerManager
    {
        private readonly Configuration applicationHostConfiguration = new Configuration();

        public SiteCollection Sites { get; } = new SiteCollection();

        /// <summary>
        /// The state lives in memory and every change takes effect at once, so there is nothing
        /// left to write.
        /// </summary>
        public void CommitChanges()
        {
        }

        public Configuration GetApplicationHostConfiguration() => applicationHostConfiguration;
    }

    public class SiteCollection : IEnumerable<Site>
    {
        private readonly List<Site> sites = new List<Site>();

        /// <summary>
        /// Adds a started site with one root application whose virtual directory has the physical
        /// path, bound by "address:port:host".
        /// </summary>
        public Site Add(string name, string bindingProtocol, string bindingInformation, string physicalPath)
        {
            var site = new Site(name, new Binding(bindingProtocol, bindingInformation), physicalPath);
            sites.Add(site);
            return site;
        }

        public void Remove(Site element) => sites.Remove(element);

        public IEnumerator<Site> GetEnumerator() => sites.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
