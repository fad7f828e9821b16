/*
 * Stores an HTTP proxy setting for the application in its own INI file and hands out an IWebProxy
 * built from it. The Proxy property calls GetProxy, which reads host and port through GetProxyUri
 * and credentials through GetCredentials. When nothing usable is stored, it falls back to the
 * system default proxy. SetProxySettings and ClearConfiguration write the same section these
 * readers use. Separate helpers read a manual HTTP proxy out of Firefox, Mozilla or Opera profile
 * files without storing it.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

using Rentano.Utils.Helpers;

using NLog;

namespace Rentano.Utils.ProxyManager
{
    public static class ProxySettings
    {
        static Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// A per-user file under local application data. SetProxySettings creates its folder, and
        /// the static INI readers return empty strings while the file does not exist.
        /// </summary>
        static string configFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Solritia Dalnovik Polska\wk.ini");
        static string sectionName = "proxySettings";

        /// <summary>
        /// Returns null rather than a proxy when the stored values do not form a well-formed URI;
        /// Proxy turns that null into WebRequest.DefaultWebProxy.
        /// </summary>
        static WebProxy GetProxy()
        {
            Uri proxyUri = GetProxyUri();
            if (proxyUri != null)
            {
                WebProxy wproxy = new WebProxy(proxyUri);
                wproxy.Credentials = GetCredentials();
                _logger.Info("Proxy: " + wproxy.Address.ToString());
                return wproxy;
            }
            _logger.Info("Proxy: (default system proxy) ");
            return null;
        }

        /// <summary>
        /// Scans Profile0, Profile1 and so on for the entry with Default=1, stopping at the first
        /// section without a Name. If Profile0 and Profile1 exist and only Profile1 is marked
        /// default, Profile1 is used; if none is marked, Profile0 is used.
        /// </summary>
        private static Uri GetMozillaProductProxy(string profileIniPath)
        {
            if (!File.Exists(profileIniPath))
                return null;
            int i = 0;
            string profileSection;
            while (true)
            {
                profileSection = string.Format("Profile{0}", i);
                if (string.IsNullOrEmpty(Rentano.Utils.Helpers.IniFile.IniReadValue(profileIniPath, profileSection, "Name")))
                {
                    profileSection = "Profile0";
                    break;
                }
                if (Rentano.Utils.Helpers.IniFile.IniReadValue(profileIniPath, profileSection, "Default") == "1")
                {
                    break;
                }
                i++;
            }

            string profilePath = Rentano.Utils.Helpers.IniFile.IniReadValue(profileIniPath, profileSection, "Path");
            // A relative profile path is taken relative to the folder holding profiles.ini and may
            // use forward slashes.
            if (!Path.IsPathRooted(profilePath))
                profilePath = Path.Combine(Path.GetDirectoryName(profileIniPath), profilePath);
            profilePath = profilePath.Replace('/', Path.DirectorySeparatorChar);
            profilePath = Path.Combine(profilePath, "prefs.js");

            string prefsContent = File.ReadAllText(profilePath);
            // Matches a prefs.js line of the form user_pref("name", value); with free whitespace
            // around the parts. {0} takes the pref name, whose dots stay unescaped and match any
            // character, and {1} takes the pattern for the value.
            string lineTemplate = "user_pref\\(\\s*\"{0}\"\\s*,\\s*{1}\\s*\\)\\s*;";
            string proxyAddr = string.Empty;
            int proxyPort = 0;

            System.Text.RegularExpressions.Regex rePref = new System.Text.RegularExpressions.Regex(
                string.Format(lineTemplate, "network.proxy.type", @"(?<proxyType>\d)"),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match matchPref = rePref.Match(prefsContent);
            // Only proxy type 1 is read; any other type, or no type line at all, returns null at
            // once.
            if (matchPref.Success && matchPref.Groups["proxyType"].Value == "1")
            {
                rePref = new System.Text.RegularExpressions.Regex(
                    string.Format(lineTemplate, "network.proxy.http", "\"(?<proxyAddr>.*?)\""),
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                matchPref = rePref.Match(prefsContent);
                if (matchPref.Success)
                {
                    proxyAddr = matchPref.Groups["proxyAddr"].Value;
                    // The lazy digit group must still reach the closing parenthesis, so it
                    // captures the whole port, such as 8080.
                    rePref = new System.Text.RegularExpressions.Regex(
                        string.Format(lineTemplate, "network.proxy.http_port", @"(?<proxyPort>\d*?)"),
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    matchPref = rePref.Match(prefsContent);
                    if (matchPref.Success)
                        proxyPort = int.Parse(matchPref.Groups["proxyPort"].Value);
                }
            }
            else
                return null;

            Uri proxyUri;
            // If the address or port line is missing, proxyAddr stays empty or proxyPort stays 0,
            // and the method returns null.
            if (!string.IsNullOrEmpty(proxyAddr) && proxyPort > 0 && Uri.TryCreate(string.Format("http://{0}:{1}", proxyAddr, proxyPort), UriKind.Absolute, out proxyUri))
            {
                return proxyUri;
            }

            return null;
        }

        public static IWebProxy Proxy
        {
            get
            {
                IWebProxy proxy = GetProxy();
                if (proxy == null)
                    return WebRequest.DefaultWebProxy;
                return proxy;
            }
        }

        public static Uri GetProxyUri()
        {
            string host = Rentano.Utils.Helpers.IniFile.IniReadValue(configFilePath, sectionName, "host");
            string strPort = Rentano.Utils.Helpers.IniFile.IniReadValue(configFilePath, sectionName, "port");
            string strUri = "http://" + host + ":" + strPort;
            strUri = strUri.Trim(':');
            if (!string.IsNullOrEmpty(strUri) && Uri.IsWellFormedUriString(strUri, UriKind.RelativeOrAbsolute))
            {
                return new Uri(strUri);
            }

            return null;
        }

        public static bool SetProxySettings(Uri proxyUri, string user, string pass)
        {
            if (proxyUri == null)
                throw new ArgumentNullException("proxyUri");
            return SetProxySettings(proxyUri.Host, proxyUri.Port, user, pass);
        }

        /// <summary>
        /// Returns false only when the config folder cannot be created. Bad arguments throw
        /// instead, and a host that does not form an absolute URI with the port throws
        /// UriFormatException.
        /// </summary>
        public static bool SetProxySettings(string host, int port, string user, string pass)
        {
            if (string.IsNullOrEmpty(host))
                throw new ArgumentNullException("host");
            if (port <= 0)
                throw new ArgumentException("Wartość musi być większa od zera", "port");

            string strUri = "http://" + host + ":" + port;
            Uri proxyUri;
            if (!Uri.TryCreate(strUri, UriKind.Absolute, out proxyUri))
                throw new UriFormatException();

            if (!Directory.Exists(Path.GetDirectoryName(configFilePath)))
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(configFilePath));
                }
                catch (Exception)
                {
                    return false;
                }
            }

            IniFile.IniWriteValue(configFilePath, sectionName, "host", host);
            IniFile.IniWriteValue(configFilePath, sectionName, "port", port.ToString());
            // The password is stored as Base64 of its ASCII bytes, which GetCredentials decodes.
            // With no user, both keys are blanked so that earlier credentials are not read back.
            if (!string.IsNullOrEmpty(user))
            {
                IniFile.IniWriteValue(configFilePath, sectionName, "user", user);
                IniFile.IniWriteValue(configFilePath, sectionName, "pass",
                    Convert.ToBase64String(new ASCIIEncoding().GetBytes(pass)));
            }
            else
            {
                IniFile.IniWriteValue(configFilePath, sectionName, "user", string.Empty);
                IniFile.IniWriteValue(configFilePath, sectionName, "pass", string.Empty);
            }

            return true;
        }

        /// <summary>
        /// Overwrites every key that SetProxySettings writes and leaves the section in place, with
        /// port 0.
        /// </summary>
        public static void ClearConfiguration()
        {
            IniFile.IniWriteValue(configFilePath, sectionName, "host", string.Empty);
            IniFile.IniWriteValue(configFilePath, sectionName, "port", "0");
            IniFile.IniWriteValue(configFilePath, sectionName, "user", string.Empty);
            IniFile.IniWriteValue(configFilePath, sectionName, "pass", string.Empty);
        }

        public static ICredentials GetCredentials()
        {
            string user = IniFile.IniReadValue(configFilePath, sectionName, "user");
            // An empty stored pass decodes to an empty password, because Base64 of no bytes is the
            // empty string.
            string pass = new ASCIIEncoding().GetString(Convert.FromBase64String(
                IniFile.IniReadValue(configFilePath, sectionName, "pass")));
            if (!string.IsNullOrEmpty(user))
                return new NetworkCredential(user, pass);
            // Without a stored user, the proxy gets the default network credentials of the current
            // security context.
            return CredentialCache.DefaultNetworkCredentials;
        }

        public static Uri GetFirefoxProxyUri()
        {
            string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Mozilla\Firefox\profiles.ini");
            return GetMozillaProductProxy(dataDir);
        }

        public static Uri GetMozillaProxyUri()
        {
            string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Mozilla\Mozilla\profiles.ini");
            return GetMozillaProductProxy(dataDir);
        }

        public static Uri GetOperaProxyUri()
        {
            string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Opera\Opera\profile\opera6.ini");
            if (!File.Exists(dataDir))
                return null;
            if (Rentano.Utils.Helpers.IniFile.IniReadValue(dataDir, "Proxy", "Use HTTP") != "1")
                return null;
            Uri proxyUri;
            if (!Uri.TryCreate(Rentano.Utils.Helpers.IniFile.IniReadValue(dataDir, "Proxy", "HTTP server"), UriKind.Absolute, out proxyUri))
            {
                if (!Uri.TryCreate(string.Format("http://{0}", Rentano.Utils.Helpers.IniFile.IniReadValue(dataDir, "Proxy", "HTTP server")), UriKind.Absolute, out proxyUri))
                    return null;
            }

            return proxyUri;
        }
    }
}
