/*
 * Runs the updater's main window, service client, patcher and command-line program against one
 * local HTTP update server serving products.xml. The server starts the first time the class is
 * used, on a free loopback port, and PATH gets a stubs directory in front so programs the updater
 * launches are found there first. UI tests drive MainForm through its Buttons list and wait with
 * Until, which pumps the message loop while background work finishes. Until and All are internal
 * so the proxy form tests reuse them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ELDETEC.Updater.Common;
using ELDETEC.Updater.PatcherApplication;
using ELDETEC.Updater.PatcherApplication.Download;
using Rentano.Utils.Helpers;
using Rentano.Utils.ProxyManager;
using Xunit;

namespace Tests
{
    public class UpdaterTests
    {
        /// <summary>
        /// The build output directory; products.xml and the updater executable are looked up there.
        /// </summary>
        private static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The static initializer runs StartServer once, so every test in the class shares one
        /// server and its URL.
        /// </summary>
        private static readonly string Url = StartServer();
        private const string Guid = "0536272B-E33F-4bba-BFBE-B520EF7B609E";

        private static string StartServer()
        {
            // Binding port 0 lets the system choose a free port, and the probe is stopped so the
            // server can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            new UpdateServer.Server(port, Path.Combine(Dir, "products.xml")).Start();
            // ":" is the Unix PATH separator, matching the mono run below; the stubs directory is
            // four levels above the build output.
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(Dir, "../../../../stubs")) + ":" +
                Environment.GetEnvironmentVariable("PATH"));
            // Returned without a trailing slash, since callers append paths such as "/setup/...".
            return "http://127.0.0.1:" + port;
        }

        private static MainForm Show(string product, string version, string copyTo = "")
        {
            var info = new ProductInformation { Product = product, ProductName = product, CopySetupTo = copyTo };
            // The product also serves as its display name, and copyTo defaults to empty.
            var form = new MainForm(new ProductPatcher(new ServiceProxy(Url), new Downloader()), new SystemInfoHelper(),
                info, version, false, new ApplicationContext());
            form.Show();
            return form;
        }

        internal static void Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            // Polls for up to 20 seconds, pumping messages and sleeping 20 ms between checks; the
            // final assert evaluates the condition once more, so a timeout fails the test.
            while (!condition() && watch.ElapsedMilliseconds < 20000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(condition());
        }

        private static string Texts(MainForm form)
        {
            // Button captions joined by spaces, such as "Tak Nie" when the update is offered.
            return string.Join(" ", form.Buttons.Select(b => b.Text));
        }

        internal static IEnumerable<Control> All(Control control)
        {
            // Depth first: each child is followed by all of its descendants, and the root itself
            // is not included.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        [Fact]
        public void UpdateIsOfferedDownloadedAndInstalled()
        {
            // A temporary directory serves as the CopySetupTo destination and also holds the setup
            // log.
            string copyTo = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string log = Path.Combine(copyTo, "setup.log");
            // The test later waits for the file named by SETUP_LOG and expects it to record the
            // /silent run.
            Environment.SetEnvironmentVariable("SETUP_LOG", log);
            MainForm form = Show("Example", "1.0.0.0", copyTo);
            Until(() => Texts(form) == "Tak Nie");
            Assert.Contains("do wersji 2.0 (grudzień 2026)", form.InfoText);
            Assert.Contains("- poprawki błędów", All(form).First(c => c.Name == "textBox").Text);
            Assert.Equal("Aktualizacja Przykładowy Produkt", form.MessageBoxCaption);

            // Accepting starts the download; completion shows as a third button and a progress
            // value of 100.
            form.Buttons[0].PerformClick();
            Until(() => Texts(form) == "Tak Nie Zapisz...");
            Assert.Equal(100, form.ProgressBarValue);
            Assert.Contains("Czy chcesz zainstalować", form.InfoText);
            Assert.True(File.Exists(form.SetupPathInTempDir));

            // Accepting again runs the setup silently and copies Setup.exe into copyTo.
            form.Buttons[0].PerformClick();
            Until(() => File.Exists(log));
            Assert.Equal("Setup ran: /silent", File.ReadAllText(log).Trim());
            Assert.True(File.Exists(Path.Combine(copyTo, "Setup.exe")));
            Directory.Delete(copyTo, true);
        }

        [Fact]
        public void NoEndsAndSaveCopiesTheSetup()
        {
            MainForm form = Show("Example", "1.0.0.0");
            Until(() => form.Buttons.Count == 2);
            // The second button declines the offer and hides the form.
            form.Buttons[1].PerformClick();
            Until(() => !form.Visible);

            string target = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".exe");
            form = Show("Example", "1.0.0.0");
            Until(() => form.Buttons.Count == 2);
            form.Buttons[0].PerformClick();
            Until(() => form.Buttons.Count == 3);
            // Clicking the third button opens a modal save dialog, so a UI-thread timer finds it
            // by caption, puts the target path into the combo box that shows "Setup.exe" and
            // clicks Save.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Zapis aktualizacji");
                if (dialog == null)
                    return;
                timer.Stop();
                All(dialog).OfType<ComboBox>().First(c => c.Text == "Setup.exe").Text = target;
                All(dialog).OfType<Button>().First(b => b.Text == "Save").PerformClick();
            };
            timer.Start();
            form.Buttons[2].PerformClick();
            // PerformClick returns only after the dialog closes, so the file already exists here.
            Assert.True(File.Exists(target));
            File.Delete(target);
        }

        [Fact]
        public void NoUpdateAndDownloadErrorShowBalloons()
        {
            MainForm form = Show("Example", "2.0.0.0");
            Until(() => form.NotifyIcon.BalloonTipTitle == "Brak aktualizacji.");
            Assert.Contains("Example nie jest dostępna", form.NotifyIcon.BalloonTipText);

            string log = Path.GetTempFileName();
            // The expected log content is the setup URL of the broken product followed by a
            // newline, recorded after the balloon click.
            Environment.SetEnvironmentVariable("RUNDLL32_LOG", log);
            form = Show("Broken", "1.0.0.0");
            Until(() => form.Buttons.Count == 2);
            form.Buttons[0].PerformClick();
            Until(() => form.NotifyIcon.BalloonTipIcon == ToolTipIcon.Error);
            // The private balloon-click handler is invoked through reflection, because a real
            // balloon click cannot be performed here.
            typeof(MainForm).GetMethod("OnTrayBalloonTipClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { null, EventArgs.Empty });
            // Waits until something has been written to the log.
            Until(() => File.ReadAllText(log) != "");
            Assert.Equal(Url + "/setup/Broken/missing.exe\n", File.ReadAllText(log));
            File.Delete(log);
        }

        private static int Run(params string[] args)
        {
            // Arguments are joined with spaces and not quoted, so each one must contain no spaces;
            // a run longer than 30 seconds fails the assert.
            var process = Process.Start(new ProcessStartInfo("mono",
                "\"" + Path.Combine(Dir, "ELDETEC.Updater.PatcherApplication.exe") + "\" " + string.Join(" ", args)) { UseShellExecute = false });
            Assert.True(process.WaitForExit(30000));
            return process.ExitCode;
        }

        [Fact]
        public void ProgramChecksArgumentsAndRunsFirstRunAndSilentMode()
        {
            string product = Path.Combine(Path.GetTempPath(), "Example.xml");
            // The file holds only the local server as proxy URL; its name gives the product
            // "Example", as the file-name test below shows with "Prod".
            new ProductInformation { ProxyUrl = Url }.ToFile(product);
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                // Every run must exit with 0: a plain check, firstrun with an invalid guid,
                // firstrun with the guid, and "true" with the current version.
                Assert.Equal(0, Run(product, "1.0.0.0", Guid));
                Assert.Equal(0, Run(product, "1.0.0.0", "no-guid", "firstrun"));
                Assert.Equal(0, Run(product, "1.0.0.0", Guid, "firstrun"));
                Assert.Equal(0, Run(product, "2.0.0.0", Guid, "true"));
                // A bare listener acts as the proxy; its thread reads only the first request line
                // and then closes the socket.
                var proxy = new TcpListener(IPAddress.Loopback, 0);
                proxy.Start();
                string connect = null;
                new Thread(() => { using (Socket socket = proxy.AcceptSocket()) connect = new StreamReader(new NetworkStream(socket)).ReadLine(); }).Start();
                // Storing this proxy makes the child process send its request through the
                // listener, which should receive a CONNECT line for the HTTPS update host.
                ProxySettings.SetProxySettings(new Uri("http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port), null, null);
                Run("NoSuchProduct", "1.0.0.0", Guid, "firstrun");
                Assert.Equal("CONNECT updates.example:443 HTTP/1.1", connect);
            }
            finally
            {
                // Clears the proxy and restores the console even when an assertion fails.
                ProxySettings.ClearConfiguration();
                Console.SetOut(console);
            }
            // Across all the runs, exactly one FirstRun line is expected in the captured output.
            Assert.Equal("FirstRun: Example 1.0.0.0\n", log.ToString());
        }

        [Fact]
        public void ServiceProxyOperations()
        {
            var proxy = new ServiceProxy(Url);
            Assert.Equal("2.0.0.0", proxy.GetUpdateVersion("Example", "1.0"));
            // The setup URL is the server URL plus /setup/, the product and the file name.
            Assert.Equal(Url + "/setup/Example/Setup.exe", proxy.EndGetUpdateSetup(proxy.BeginGetUpdateSetup("Example", null, null)));
            UpdateInformation info = proxy.EndGetUpdateInformation(proxy.BeginGetUpdateInformation("Example", "1.0", null, null));
            Assert.True(info.HasUpdate);
            Assert.Equal("Przykładowy Produkt", info.ProductTradeName);
            Assert.False(proxy.GetUpdateInformation("Unknown", "1.0").HasUpdate);
            // FirstRun returns nothing, so the test only checks that the End call completes
            // without throwing.
            proxy.EndFirstRun(proxy.BeginFirstRun("Example", "1.0", null, null));

            string version = null;
            proxy.GetUpdateVersionCompleted += (s, e) => version = e.Result;
            proxy.GetUpdateVersionAsync("Example", "1.0");
            // Until keeps pumping messages while the asynchronous call completes.
            Until(() => version != null);
            Assert.Equal("2.0.0.0", version);
            // "abc" and a null version both raise WrongVersionException; an empty or null product
            // name raises ArgumentNullException.
            Assert.Throws<WrongVersionException>(() => proxy.GetUpdateVersion("Example", "abc"));
            Assert.Throws<WrongVersionException>(() => proxy.FirstRunAsync("Example", null));
            Assert.Throws<ArgumentNullException>(() => proxy.GetUpdateSetup(""));
            Assert.Throws<ArgumentNullException>(() => proxy.GetUpdateInformationAsync(null, "1.0"));

            // Nothing listens on loopback port 1; the patcher is expected to raise NoUpdate when
            // the service cannot be reached.
            var patcher = new ProductPatcher(new ServiceProxy("http://127.0.0.1:1"), new Downloader());
            bool noUpdate = false;
            patcher.NoUpdate += (s, e) => noUpdate = true;
            patcher.CheckUpdate("Example", "1.0");
            Until(() => noUpdate);
        }

        [Fact]
        public void ProductInformationAndFileLister()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var info = new ProductInformation { ProductName = "P", VersionMap = { new VersionInfo("1.0.0.0", "1.0 (2025)") } };
            info.ToFile(Path.Combine(dir, "Prod.xml"));
            ProductInformation read = ProductInformation.FromFile(Path.Combine(dir, "Prod.xml"));
            // Product is taken from the file name without its extension.
            Assert.Equal("Prod", read.Product);
            Assert.Equal("1.0 (2025)", read.VersionName("1.0.0.0"));
            // A version with no map entry is returned unchanged.
            Assert.Equal("2.0.0.0", read.VersionName("2.0.0.0"));
            Assert.Throws<FileNotFoundException>(() => ProductInformation.FromFile(Path.Combine(dir, "none.xml")));

            foreach (string name in new[] { "zeta", "ćma", "Ala", "cma", "łza", "lato" })
                File.WriteAllText(Path.Combine(dir, name), "");
            var lister = new FileListerLocal();
            // Names are sorted without regard to case and with accented letters right after their
            // base letters, as in "cma" then "ćma" and "lato" then "łza".
            Assert.Equal(new[] { "Ala", "cma", "ćma", "lato", "łza", "Prod.xml", "zeta" },
                lister.GetFilesList(dir).Select(Path.GetFileName));
            Assert.Equal(0, lister.FileInfo(Path.Combine(dir, "zeta")).Length);
            // An empty directory path throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => lister.GetFilesList(""));
            Directory.Delete(dir, true);
        }
    }
}
