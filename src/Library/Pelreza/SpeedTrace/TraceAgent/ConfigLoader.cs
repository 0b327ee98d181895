using System;
using System.Linq;
using System.Text;
using IPTraceRemoteObject;
using Microsoft.Web.Administration;

namespace Pelreza.SpeedTrace.TraceAgent
{
    /// <summary>
    /// The IIS configuration of the agent's machine: its web sites, its application pools, and
    /// recycling a pool.
    /// </summary>
    public static class ConfigLoader
    {
        public static void RecycleApplicationPool(string pool)
        {
            using (var serverManager = new ServerManager())
            {
                ApplicationPool applicationPool = serverManager.ApplicationPools[pool];
                if (applicationPool == null)
                    throw new ArgumentException("There is no application pool named " + pool);
                applicationPool.Recycle();
            }
        }

        /// <summary>
        /// A header and one row per site, with its root application's pool and folder and its
        /// first binding.
        /// </summary>
        public static string ListWebSites()
        {
            var table = new StringBuilder(WebSiteEntity.GetHeaderInfo()).Append('\n');
            using (var serverManager = new ServerManager())
            {
                foreach (Site site in serverManager.Sites)
                {
                    Application root = site.Applications.FirstOrDefault(a => a.Path == "/") ?? site.Applications.FirstOrDefault();
                    Binding binding = site.Bindings.FirstOrDefault();
                    table.Append(new WebSiteEntity
                    {
                        AppPool = root?.ApplicationPoolName,
                        Path = root?.PhysicalPath,
                        SiteName = site.Name,
                        SiteState = site.State.ToString(),
                        SiteId = site.Id.ToString(),
                        Protocol = binding?.Protocol,
                        Port = binding?.Port
                    }).Append('\n');
                }
            }
            return table.ToString();
        }

        public static string ListAppPools()
        {
            var table = new StringBuilder(AppPoolEntity.GetHeaderInfo()).Append('\n');
            using (var serverManager = new ServerManager())
            {
                foreach (ApplicationPool pool in serverManager.ApplicationPools)
                {
                    table.Append(new AppPoolEntity
                    {
                        Name = pool.Name,
                        AutoStart = pool.AutoStart,
                        Runtime = pool.ManagedRuntimeVersion,
                        IdentityType = pool.ProcessModel.IdentityType,
                        UserName = pool.ProcessModel.UserName
                    }).Append('\n');
                }
            }
            return table.ToString();
        }
    }
}
