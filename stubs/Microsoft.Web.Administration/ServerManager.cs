// Stand-in for Microsoft.Web.Administration, the IIS administration API the trace agent calls
// for web sites and application pools (only the members it calls). This machine has no IIS
// host: the stand-in reads IIS's own configuration file,
// %windir%\system32\inetsrv\config\applicationHost.config, where there is one (none here, so no
// site and no pool), and a pool's recycle has no worker process to restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public enum ObjectState
    {
        Starting = 0,
        Started = 1,
        Stopping = 2,
        Stopped = 3,
        Unknown = 4
    }

    public sealed class ServerManager : IDisposable
    {
        public ServerManager()
        {
            string path = Path.Combine(Environment.GetEnvironmentVariable("windir") ?? "", @"system32\inetsrv\config\applicationHost.config");
            XElement host = File.Exists(path) ? XDocument.Load(path).Root.Element("system.applicationHost") : null;
            if (host == null)
                return;
            foreach (XElement pool in host.Elements("applicationPools").Elements("add"))
                ApplicationPools.Add(new ApplicationPool(pool));
            foreach (XElement site in host.Elements("sites").Elements("site"))
                Sites.Add(new Site(site));
        }

        public List<Site> Sites { get; } = new List<Site>();

        public ApplicationPoolCollection ApplicationPools { get; } = new ApplicationPoolCollection();

        public void Dispose()
        {
        }
    }

    public sealed class ApplicationPoolCollection : List<ApplicationPool>
    {
        /// <summary>
        /// The pool of that name, or null.
        /// </summary>
        public ApplicationPool this[string name]
        {
            get { return this.FirstOrDefault(pool => string.Equals(pool.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }
    }

    public sealed class ApplicationPool
    {
        internal ApplicationPool(XElement element)
        {
            Name = (string)element.Attribute("name");
            AutoStart = (bool?)element.Attribute("autoStart") ?? true;
            ManagedRuntimeVersion = (string)element.Attribute("managedRuntimeVersion") ?? "";
            XElement model = element.Element("processModel");
            ProcessModel = new ApplicationPoolProcessModel
            {
                IdentityType = (string)model?.Attribute("identityType") ?? "ApplicationPoolIdentity",
                UserName = (string)model?.Attribute("userName") ?? ""
            };
            State = AutoStart ? ObjectState.Started : ObjectState.Stopped;
        }

        public string Name { get; }

        public bool AutoStart { get; }

        public string ManagedRuntimeVersion { get; }

        public ApplicationPoolProcessModel ProcessModel { get; }

        public ObjectState State { get; private set; }

        public ObjectState Recycle()
        {
            return State;
        }
    }

    public sealed class ApplicationPoolProcessModel
    {
        public string IdentityType { get; set; }

        public string UserName { get; set; }
    }

    public sealed class Site
    {
        internal Site(XElement element)
        {
            Name = (string)element.Attribute("name");
            Id = (long?)element.Attribute("id") ?? 0;
            State = ((bool?)element.Attribute("serverAutoStart") ?? true) ? ObjectState.Started : ObjectState.Stopped;
            foreach (XElement application in element.Elements("application"))
            {
                Applications.Add(new Application
                {
                    Path = (string)application.Attribute("path"),
                    ApplicationPoolName = (string)application.Attribute("applicationPool") ?? "DefaultAppPool",
                    PhysicalPath = (string)application.Elements("virtualDirectory").Attributes("physicalPath").FirstOrDefault() ?? ""
                });
            }
            foreach (XElement binding in element.Elements("bindings").Elements("binding"))
            {
                // bindingInformation is "address:port:host"
                string[] information = ((string)binding.Attribute("bindingInformation") ?? "::").Split(':');
                Bindings.Add(new Binding { Protocol = (string)binding.Attribute("protocol"), Port = information.Length > 1 ? information[1] : "" });
            }
        }

        public string Name { get; }

        public long Id { get; }

        public ObjectState State { get; }

        public List<Application> Applications { get; } = new List<Application>();

        public List<Binding> Bindings { get; } = new List<Binding>();
    }

    public sealed class Application
    {
        public string Path { get; set; }

        public string ApplicationPoolName { get; set; }

        public string PhysicalPath { get; set; }
    }

    public sealed class Binding
    {
        public string Protocol { get; set; }

        public string Port { get; set; }
    }
}
