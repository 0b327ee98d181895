/*
 * Orders web sites by SiteName with culture-sensitive string.Compare, reversing the order when
 * SortOrder is -1.
 */
namespace App
{
    public class WebSiteEntityComparer : System.Collections.Generic.IComparer<IPTraceRemoteObject.WebSiteEntity>
    {
        public int SortOrder = 1;
        public WebSiteEntityComparer()
        {
        }

        public int Compare(IPTraceRemoteObject.WebSiteEntity x, IPTraceRemoteObject.WebSiteEntity y)
        {
            return string.Compare(x.SiteName, y.SiteName) * SortOrder;
        }
    }
}
