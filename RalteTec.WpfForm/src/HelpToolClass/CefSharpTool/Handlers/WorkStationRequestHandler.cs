using CefSharp;
using RalteTec.WpfForm.http;
using System;

namespace RalteTec.WpfForm.HelpToolClass.CefSharpTool.Handlers
{
    /// <summary>
    /// Request handler of the work-station browsers, and the allow-list of hosts whose pages may
    /// open inside the program (others go to the system browser).
    /// </summary>
    public class WorkStationRequestHandler : IRequestHandler
    {
        /// <summary>
        /// True when the URL's host is a host of the allow-list (KDWhitelistManager) or a
        /// subdomain of one; an entry may be a host or a whole URL.
        /// </summary>
        public static bool checkUrlWhiteList(string url)
        {
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || string.IsNullOrEmpty(uri.Host))
            {
                return false;
            }
            string host = uri.Host.ToLowerInvariant();
            foreach (string entry in KDWhitelistManager.CreateInstance().GetWhiteList())
            {
                if (string.IsNullOrWhiteSpace(entry))
                {
                    continue;
                }
                string allowed = entry.Trim().ToLowerInvariant();
                if (allowed.Contains("://") && Uri.TryCreate(allowed, UriKind.Absolute, out Uri allowedUri))
                {
                    allowed = allowedUri.Host;
                }
                if (host == allowed || host.EndsWith("." + allowed))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
