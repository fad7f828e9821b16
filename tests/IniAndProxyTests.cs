/*
 * Tests reading and writing with IniFile. It also tests ProxySettings storing a proxy and reading
 * the Firefox, Mozilla and Opera proxy settings from files under XDG_CONFIG_HOME. The assembly
 * attribute turns off parallel runs for every test class, because these tests share an ini file,
 * the static ProxySettings and environment variables such as PATH and XDG_CONFIG_HOME.
 */
using System;
using System.IO;
using System.Net;
using Rentano.Utils.Helpers;
using Rentano.Utils.ProxyManager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class IniAndProxyTests
    {
        /// <summary>
        /// Both ini tests use this one file; only IniFileWritesAndReadsSections deletes it first,
        /// and nothing deletes it afterwards.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), "IniAndProxyTests.ini");

        [Fact]
        public void IniFileWritesAndReadsSections()
        {
            File.Delete(_path);
            var ini = new IniFile(_path);
            Assert.Empty(ini.SectionNames());
            Assert.Empty(ini.SectionContents("Sekcja1"));
            Assert.Equal("", IniFile.IniReadValue(_path, "Sekcja1", "Klucz1"));
            ini.SetString("Sekcja1", "Klucz1", "1");
            ini.SetString("Sekcja1", "Klucz2", "2");
            ini.SetString("Sekcja2", "Klucz1", "3");
            // A different case in the section and key overwrites Klucz1 rather than adding
            // entries, and the first spellings are kept, as the next two assertions expect.
            ini.SetString("SEKCJA1", "klucz1", "4");
            Assert.Equal(new[] { "Sekcja1", "Sekcja2" }, ini.SectionNames());
            Assert.Equal(new[] { "Klucz1=4", "Klucz2=2" }, ini.SectionContents("Sekcja1"));
            Assert.Empty(ini.SectionContents("unknown"));
            Assert.Equal("", ini.GetString("Sekcja2", "unknown"));

            // The indexer reads from CommonSectionName; when it is null, writes go to the section
            // named Common.
            ini.CommonSectionName = "Sekcja2";
            Assert.Equal("3", ini["Klucz1"]);
            ini.CommonSectionName = null;
            ini["k"] = "v";
            Assert.Equal("v", ini.GetString("Common", "k"));
        }

        [Fact]
        public void IniFileTypedValues()
        {
            var ini = new IniFile(_path);
            var date = new DateTime(2007, 12, 1, 5, 5, 5);
            ini.SetInteger("T", "int", -7);
            ini.SetDouble("T", "double", 1.5);
            ini.SetDateTime("T", "date", date);
            Assert.Equal(-7, ini.GetInteger("T", "int"));
            Assert.Equal(1.5, ini.GetDouble("T", "double"));
            Assert.Equal(date, ini.GetDateTime("T", "date"));
            // 1.5 is not an integer, a missing key reads as '' which is no double, and -7 is no
            // date, so each call should throw FormatException.
            Assert.Throws<FormatException>(() => ini.GetInteger("T", "double"));
            Assert.Throws<FormatException>(() => ini.GetDouble("T", "missing"));
            Assert.Throws<FormatException>(() => ini.GetDateTime("T", "int"));
            Assert.Throws<ArgumentNullException>(() => new IniFile(""));
            Assert.Throws<ArgumentException>(() => new IniFile("relative.ini"));
        }

        [Fact]
        public void ProxySettingsSaveAndRead()
        {
            ProxySettings.ClearConfiguration();
            Assert.Null(ProxySettings.GetProxyUri());
            Assert.Same(WebRequest.DefaultWebProxy, ProxySettings.Proxy);
            // The host-and-port overload is expected to give an http URI with a trailing slash.
            // Without a user name, GetCredentials is expected to give the default network
            // credentials.
            Assert.True(ProxySettings.SetProxySettings("10.20.0.1", 8080, null, null));
            Assert.Equal(new Uri("http://10.20.0.1:8080/"), ProxySettings.GetProxyUri());
            Assert.Same(CredentialCache.DefaultNetworkCredentials, ProxySettings.GetCredentials());

            // The Uri overload with a user name is expected to build a WebProxy that carries a
            // NetworkCredential for that user and password.
            Assert.True(ProxySettings.SetProxySettings(new Uri("http://10.20.0.2:3128"), "user", "pass"));
            var proxy = (WebProxy)ProxySettings.Proxy;
            var credentials = (NetworkCredential)proxy.Credentials;
            Assert.Equal(new Uri("http://10.20.0.2:3128/"), proxy.Address);
            Assert.Equal("user:pass", credentials.UserName + ":" + credentials.Password);
            ProxySettings.ClearConfiguration();
            Assert.Null(ProxySettings.GetProxyUri());

            Assert.Throws<ArgumentNullException>(() => ProxySettings.SetProxySettings((Uri)null, "u", "p"));
            Assert.Throws<ArgumentNullException>(() => ProxySettings.SetProxySettings("", 8080, null, null));
            // Port 0 and a host that cannot form a URI are refused with different exception types.
            Assert.Throws<ArgumentException>(() => ProxySettings.SetProxySettings("host", 0, null, null));
            Assert.Throws<UriFormatException>(() => ProxySettings.SetProxySettings("ggg:10dfd:.222", 5, null, null));
        }

        [Fact]
        public void ProxySettingsReadsBrowsersProxies()
        {
            // A fresh folder under the temp path takes over XDG_CONFIG_HOME; finally restores the
            // old value and deletes the folder.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            try
            {
                Assert.Null(ProxySettings.GetFirefoxProxyUri());
                Assert.Null(ProxySettings.GetOperaProxyUri());
                // On a file system where '\' is not a separator, such as Linux, each of these
                // backslashed names is a single file directly in dir.
                WriteMozilla(dir, @"Mozilla\Firefox\profiles.ini", "[Profile0]\nName=a\nPath=ff\n", "ff", 1);
                WriteMozilla(dir, @"Mozilla\Mozilla\profiles.ini",
                    "[Profile0]\nName=a\nPath=p0\n[Profile1]\nName=b\nPath=p1\nDefault=1\n", "p1", 2);
                File.WriteAllText(Path.Combine(dir, @"Opera\Opera\profile\opera6.ini"),
                    "[Proxy]\nUse HTTP=1\nHTTP server=10.0.0.3:8000\n");
                Assert.Equal(new Uri("http://10.0.0.1:3128/"), ProxySettings.GetFirefoxProxyUri());
                Assert.Equal(new Uri("http://10.0.0.2:3128/"), ProxySettings.GetMozillaProxyUri());
                Assert.Equal(new Uri("http://10.0.0.3:8000/"), ProxySettings.GetOperaProxyUri());

                // Proxy type 0 in prefs.js is expected to give no proxy even though an address is
                // present.
                WriteMozilla(dir, @"Mozilla\Firefox\profiles.ini", "[Profile0]\nName=a\nPath=ff\n", "ff", 1, 0);
                Assert.Null(ProxySettings.GetFirefoxProxyUri());
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Writes profiles.ini, plus a prefs.js in the profile folder that holds
        /// network.proxy.type, the address 10.0.0.&lt;host&gt; and port 3128.
        /// </summary>
        private static void WriteMozilla(string dir, string profilesIni, string profiles, string profile, int host, int type = 1)
        {
            File.WriteAllText(Path.Combine(dir, profilesIni), profiles);
            Directory.CreateDirectory(Path.Combine(dir, profile));
            File.WriteAllText(Path.Combine(dir, profile, "prefs.js"),
                "user_pref(\"network.proxy.type\", " + type + ");\nuser_pref(\"network.proxy.http\", \"10.0.0." + host +
                "\");\nuser_pref(\"network.proxy.http_port\", 3128);\n");
        }
    }
}
