/*
 * Drives the proxy settings form through its named child controls. The tests check that it loads
 * stored proxy settings, enables and disables fields as its check boxes change, saves valid input,
 * rejects bad input and fills fields from a browser's stored proxy. Each test reopens the form
 * through Open, which replaces the shared _form, and reads one fixed snapshot through State. The
 * proxy configuration is shared by the whole process, so every test sets or clears it before
 * opening the form.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Rentano.Utils.ProxyManager;
using Xunit;

namespace Tests
{
    public class ManagerFormTests
    {
        /// <summary>
        /// The most recently opened form; Open overwrites it without closing the previous one, so
        /// Get and State only ever look at the latest instance.
        /// </summary>
        private ManagerForm _form;

        /// <summary>
        /// Searches the whole control tree (the true argument) and casts the first match; an
        /// unknown name throws IndexOutOfRangeException and a wrong type throws
        /// InvalidCastException, and either one fails the test.
        /// </summary>
        private T Get<T>(string name) where T : Control
        {
            return (T)_form.Controls.Find(name, true)[0];
        }

        private void Open()
        {
            _form = new ManagerForm();
            _form.Show();
            // DoEvents runs the queued load-time messages so the form has filled its fields from
            // the stored settings before the test reads them.
            Application.DoEvents();
        }

        private string State()
        {
            // Builds one space-separated line: "+" or "-" for the default and authentication
            // boxes, the four text values, then "on" or "off" for whether host, browser button,
            // authentication box and password are enabled. Empty texts leave runs of spaces, as in
            // "+ -     off off off off".
            return string.Join(" ", new[] { "checkBoxDefault", "checkBoxAuthentication" }.Select(n => Get<CheckBox>(n).Checked ? "+" : "-")
                .Concat(new[] { "textBoxHost", "textBoxPort", "textBoxUsername", "textBoxPassword" }.Select(n => Get<TextBox>(n).Text))
                .Concat(new[] { "textBoxHost", "buttonBrowserSettings", "checkBoxAuthentication", "textBoxPassword" }.Select(n => Get<Control>(n).Enabled ? "on" : "off")));
        }

        [Fact]
        public void LoadsStoredStatesAndSwitchesFields()
        {
            ProxySettings.SetProxySettings("10.22.0.1", 8080, "user", "pass");
            Open();
            // With credentials stored, the form opens on a custom proxy with authentication
            // checked and all four fields enabled.
            Assert.Equal("- + 10.22.0.1 8080 user pass on on on on", State());
            Get<CheckBox>("checkBoxAuthentication").Checked = false;
            // Clearing authentication disables only the password box; the username and password
            // texts are kept.
            Assert.Equal("- - 10.22.0.1 8080 user pass on on on off", State());
            Get<CheckBox>("checkBoxDefault").Checked = true;
            // Selecting the default proxy turns off host, browser button and authentication box as
            // well, while every text stays in place.
            Assert.Equal("+ - 10.22.0.1 8080 user pass off off off off", State());

            ProxySettings.SetProxySettings("10.22.0.1", 8080, null, null);
            Open();
            // A stored host without credentials opens with authentication unchecked and empty
            // username and password.
            Assert.Equal("- - 10.22.0.1 8080   on on on off", State());
            ProxySettings.ClearConfiguration();
            Open();
            // With no configuration, the form falls back to the default proxy with everything
            // empty and disabled.
            Assert.Equal("+ -     off off off off", State());
        }

        [Fact]
        public void SavesSettings()
        {
            // Starting from no configuration means checkBoxDefault opens checked, so it is cleared
            // before the host and port are typed.
            ProxySettings.ClearConfiguration();
            Open();
            Get<CheckBox>("checkBoxDefault").Checked = false;
            Get<TextBox>("textBoxHost").Text = "10.22.0.1";
            Get<TextBox>("textBoxPort").Text = "8080";
            Get<CheckBox>("checkBoxAuthentication").Checked = true;
            Get<TextBox>("textBoxUsername").Text = "user";
            Get<TextBox>("textBoxPassword").Text = "pass";
            Get<Button>("buttonSave").PerformClick();
            Assert.False(_form.Visible);
            Assert.Equal(new Uri("http://10.22.0.1:8080/"), ProxySettings.GetProxyUri());
            Assert.Equal("pass", ((NetworkCredential)ProxySettings.GetCredentials()).Password);

            Open();
            Get<CheckBox>("checkBoxAuthentication").Checked = false;
            Get<Button>("buttonSave").PerformClick();
            // Saving without authentication must return the very DefaultNetworkCredentials
            // instance; Assert.Same checks identity, not equality.
            Assert.Same(CredentialCache.DefaultNetworkCredentials, ProxySettings.GetCredentials());

            Open();
            Get<CheckBox>("checkBoxDefault").Checked = true;
            Get<Button>("buttonSave").PerformClick();
            // Saving with the default proxy selected leaves no proxy URI stored.
            Assert.Null(ProxySettings.GetProxyUri());
        }

        /// <summary>
        /// Each row carries one bad value: a non-numeric port, a negative port, an empty host, or a
        /// host that cannot form a URI.
        /// </summary>
        [Theory]
        [InlineData("10.22.0.1", "papa")]
        [InlineData("10.22.0.1", "-5")]
        [InlineData("", "5")]
        [InlineData("ggg:10dfd:.222", "8080")]
        public void RejectedInputKeepsFormOpen(string host, string port)
        {
            // A known proxy is stored first so the end of the test can show that a rejected save
            // left it unchanged.
            ProxySettings.SetProxySettings("10.0.0.9", 1, null, null);
            Open();
            Get<TextBox>("textBoxHost").Text = host;
            Get<TextBox>("textBoxPort").Text = port;
            bool shown = false;
            // PerformClick on Save blocks inside the error box's modal loop, so a WinForms timer,
            // which ticks on the same UI thread while that loop runs, finds the box by its caption
            // and clicks its first button to close it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Blad zapisu");
                // Ticks that run before the box exists just return, and the timer tries again 100
                // ms later.
                if (box == null)
                    return;
                timer.Stop();
                shown = true;
                // All walks the nested controls, because the button need not be a direct child of
                // the box.
                UpdaterTests.All(box).OfType<Button>().First().PerformClick();
            };
            timer.Start();
            Get<Button>("buttonSave").PerformClick();
            // The error box must have appeared, the form must still be open and the stored proxy
            // must still be the one set above.
            Assert.True(shown);
            Assert.True(_form.Visible);
            Assert.Equal(new Uri("http://10.0.0.9:1/"), ProxySettings.GetProxyUri());
            // Closing the form and clearing the configuration here keeps this row from affecting
            // later tests.
            _form.Close();
            ProxySettings.ClearConfiguration();
        }

        [Fact]
        public void BrowserFillsFieldsAndCancelSavesNothing()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(dir, @"Opera\Opera\profile\opera6.ini"), "[Proxy]\nUse HTTP=1\nHTTP server=10.0.0.3:8000\n");
            string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            ProxySettings.ClearConfiguration();
            Open();
            Get<CheckBox>("checkBoxDefault").Checked = false;
            // The item named menuItemOpera is clicked straight from the button's context menu,
            // without showing the menu.
            Get<Button>("buttonBrowserSettings").ContextMenu.MenuItems.Cast<MenuItem>().First(m => m.Name == "menuItemOpera").PerformClick();
            // The variable is restored and the directory deleted right after the click and before
            // any assertion, so a failing assert cannot leave the variable pointing at a deleted
            // path.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            Directory.Delete(dir, true);
            // Host and port come from the ini's server entry, split at the colon, while the
            // credentials stay empty and authentication stays off.
            Assert.Equal("- - 10.0.0.3 8000   on on on off", State());
            Get<Button>("buttonCancel").PerformClick();
            Assert.False(_form.Visible);
            // Cancel hides the form, and the configuration cleared at the start is still empty, so
            // the imported values were never stored.
            Assert.Null(ProxySettings.GetProxyUri());
        }
    }
}
