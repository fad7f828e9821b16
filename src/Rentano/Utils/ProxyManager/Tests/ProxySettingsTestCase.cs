/*
 * Exercises the static ProxySettings API: argument checks on both SetProxySettings overloads,
 * saving and reading back a proxy, credential handling, and the other-browser lookups. Because
 * ProxySettings is static, its settings carry over between tests, so the stateful tests begin with
 * ClearConfiguration to start from an empty configuration.
 */
using System;
using System.IO;

using MbUnit.Framework;
using System.Net;

namespace Rentano.Utils.ProxyManager.Tests
{
    [TestFixture]
    public class ProxySettingsTestCase
    {
        [Test, ExpectedArgumentNullException]
        public void SetProxySettingsProxyUriNullTest()
        {
            ProxySettings.SetProxySettings((Uri)null, "user", "pass");
        }

        [Test, ExpectedArgumentNullException]
        public void SetProxySettingsHostNullTest()
        {
            ProxySettings.SetProxySettings((string)null, 8080, null, null);
        }

        [Test, ExpectedArgumentNullException]
        public void SetProxySettingsHostEmptyTest()
        {
            ProxySettings.SetProxySettings(string.Empty, 8080, null, null);
        }

        /// <summary>
        /// A host that cannot form a URI raises UriFormatException, while a usable host with port 0
        /// raises ArgumentException.
        /// </summary>
        [Test, ExpectedException(typeof(UriFormatException))]
        public void SetProxySettingsUriFormatTest()
        {
            ProxySettings.SetProxySettings("ggg:10dfd:.222",5, null, null);
        }

        [Test, ExpectedArgumentException]
        public void SetProxySettingsPortTest()
        {
            ProxySettings.SetProxySettings("dgdg", 0, null, null);
        }

        [Test]
        public void GetAndSetProxySettingsTest()
        {
            // The per-user settings folder under local application data is deleted first, so the
            // later assertion shows that the credentialed save recreates it.
            string dir = 
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Contoso Publishing");
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Assert.IsFalse(Directory.Exists(dir));

            ProxySettings.ClearConfiguration();
            Assert.IsNull(ProxySettings.GetProxyUri());
            // With nothing configured, Proxy must be the very WebRequest.DefaultWebProxy instance,
            // checked by reference.
            Assert.AreSame(WebRequest.DefaultWebProxy, ProxySettings.Proxy);

            Assert.IsTrue(ProxySettings.SetProxySettings("10.20.0.1", 8080, null, null));
            Assert.IsNotNull(ProxySettings.GetProxyUri());
            // Host and port are combined into an http URI, read back with the port and a trailing
            // slash.
            Assert.AreEqual(new Uri("http://10.20.0.1:8080/"), ProxySettings.GetProxyUri());
            Assert.IsNotNull(ProxySettings.Proxy);
            Assert.AreNotSame(WebRequest.DefaultWebProxy, ProxySettings.Proxy);

            ProxySettings.ClearConfiguration();

            Assert.IsTrue(ProxySettings.SetProxySettings(new Uri("http://10.20.0.1:8080"), "user", "pass"));
            Assert.IsTrue(Directory.Exists(dir));
            Assert.IsNotNull(ProxySettings.GetProxyUri());
            Assert.IsNotNull(ProxySettings.Proxy);
            Assert.AreNotSame(WebRequest.DefaultWebProxy, ProxySettings.Proxy);
        }

        [Test]
        public void GetCredentialTest()
        {
            ProxySettings.ClearConfiguration();
            // After clearing, credentials fall back to the default network credentials; after a
            // save, the as-casts yield null unless Proxy.Credentials is a NetworkCredential,
            // failing the test.
            Assert.AreSame(CredentialCache.DefaultNetworkCredentials, ProxySettings.GetCredentials());
            ProxySettings.SetProxySettings("10.22.1.1", 8080, "user", "pass");
            Assert.AreEqual("user", (ProxySettings.Proxy.Credentials as NetworkCredential).UserName);
            Assert.AreEqual("pass", (ProxySettings.Proxy.Credentials as NetworkCredential).Password);
        }

        [Test]
        public void GetOtherBrowsersProxyTest()
        {
            // Only checks that the three lookups return without throwing; their results are
            // discarded.
            ProxySettings.GetFirefoxProxyUri();
            ProxySettings.GetOperaProxyUri();
            ProxySettings.GetMozillaProxyUri();
        }

        [Test]
        public void GetProxyUriAfterClearConfigurationTest()
        {
            ProxySettings.ClearConfiguration();
            Assert.IsNull(ProxySettings.GetProxyUri());            
        }
    }
}
