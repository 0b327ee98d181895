using System;


namespace IPTraceRemoteObject
{
    /// <summary>
    /// az alabbi osztaly az az entitas, amelyet atpasszolunk, igy  webservice hivasnal nem kell string-eket atpaszolgatni
    /// ellentetben a szovegekkel, itt nem kell parameterkent atadni mennyi oszlop van
    /// kiertekeles a kliens oldalon, a fenti osztaly iteratorjat hivjuk meg
    /// </summary>
    public class WebSiteEntity
    {
        /// <summary>
        /// Leaves every property null.
        /// </summary>
        public WebSiteEntity()
        {
        }



        /// <summary>
        /// konstruktor, -amibol string-be konvertalunk
        /// fgv-t hivjuk, ez a clsss miatt szukseges
        /// </summary>
        public WebSiteEntity(string s)
        {
            // Expects seven tab-separated fields in the order AppPool, Path, SiteName, SiteState,
            // SiteId, Protocol, Port. With fewer fields, indexing throws IndexOutOfRangeException.
            string[] tmp_sarray = s.ToString().Split('\t');
            AppPool = tmp_sarray[0];
            Path = tmp_sarray[1];
            SiteName = tmp_sarray[2];
            SiteState = tmp_sarray[3];
            SiteId = tmp_sarray[4];
            Protocol = tmp_sarray[5];
            // Port and SiteId stay as strings, so no numeric validation takes place here.
            Port = tmp_sarray[6];
        }


        /// <summary>
        /// AppPool neve
        /// </summary>
        public string AppPool { get; set; }

        /// <summary>
        /// útvonal
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Web site neve
        /// </summary>
        public string SiteName { get; set; }

        /// <summary>
        /// Web site allapota
        /// </summary>
        public string SiteState { get; set; }

        /// <summary>
        /// Web site id-je
        /// </summary>
        public string SiteId { get; set; }

        /// <summary>
        /// protokoll
        /// </summary>
        public string Protocol { get; set; }

        /// <summary>
        /// port
        /// </summary>
        public string Port { get; set; }

        /// <summary>
        /// tab-ekkel elvalasztott oszlopnevek sorban
        /// </summary>
        public static string GetHeaderInfo()
        {
            return "AppPool" + "\t" + "Path" + "\t" + "SiteName" + "\t" + "SiteState" + "\t" + "SiteId" + "\t" + "Protocol" + "\t" + "Port";
        }

        public override string ToString()
        {
            // Uses the constructor's field order, so the output round-trips as long as no value
            // contains a tab.
            return (AppPool + "\t" + Path + "\t" + SiteName + "\t" + SiteState + "\t" + SiteId + "\t" + Protocol + "\t" + Port);
        }
    }
}
