// Stand-in for IIS's Microsoft.Web.Administration (IIS is a host these machines lack): a site
// held in memory, with its applications and bindings.
using System.Collections.Generic;
using System.Net;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// IIS's numbers, which the Launcher's MainWindow.xaml passes as ConverterParameter.
    /// </summary>
    public enum ObjectState
    {
        Starting = 0,
        Started = 1,
        Stopping = 2,
        Stopped = 3,
        Unknown = 4,
    }

    public class Site
    {
        internal Site(string name, Binding binding, string physicalPath)
        {
            Name = name;
            Bindings.Add(binding);
            var application = new Application();
            application.VirtualDirectories.Add(new VirtualDirectory { PhysicalPath = physicalPath });
            Applications.Add(application);
        }

        public string Name { get; }

        /// <summary>
        /// IIS starts a new site on commit, so a new site is Started.
        /// </summary>
        public ObjectState State { get; private set; } = ObjectState.Started;

        public List<Application> Applications { get; } = new List<Application>();

        public List<Binding> Bindings { get; } = new List<Binding>();

        public void Start() => State = ObjectState.Started;

        public void Stop() => State = ObjectState.Stopped;
    }

    public class Application
    {
        public List<VirtualDirectory> VirtualDirectories { get; } = new List<VirtualDirectory>();
    }

    public class VirtualDirectory
    {
        public string PhysicalPath { get; set; }
    }

    public class Binding
    {
        /// <summary>
        /// Reads "address:port:host"; the address "*" stands for any address.
        /// </summary>
        internal Binding(string protocol, string bindingInformation)
        {
            string[] parts = bindingInformation.Split(':');
            Protocol = protocol;
            EndPoint = new IPEndPoint(parts[0] == "*" ? IPAddress.Any : IPAddress.Parse(parts[0]), int.Parse(parts[1]));
            Host = parts[2];
        }

        public string Protocol { get; }

        public string Host { get; }

        public IPEndPoint EndPoint { get; }
    }
}
