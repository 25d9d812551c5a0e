using System.Collections.Generic;
using System.Diagnostics;

namespace MetlinSearch
{
    /// <summary>
    /// Opens the web pages the plug-in links to, by name, in the default browser.
    /// </summary>
    public static class WebLink
    {
        static readonly IDictionary<string, string> pages = new Dictionary<string, string>
        {
            { "METLIN batch metabolite search", "https://metlin.scripps.edu/metabo_batch.php" },
            { "MetlinSearchFaq", "https://metlin.scripps.edu/faq.php" }
        };

        public static void Open(string name)
        {
            Process.Start(pages[name]);
        }
    }
}
