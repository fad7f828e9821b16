/*
 * Entry point of the updater: it reads four positional arguments (product file, current version, a
 * GUID token and the silent flag), loads the product settings, and then either reports a first run
 * to the update service or runs one update session per product name. A named global mutex keeps a
 * second session for the same product from starting. After the message loop ends it deletes the
 * downloaded setup's folder, disposes the tray icon and releases the mutex.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Rentano.Utils.Helpers;
using Rentano.Utils.Text;
using ELDETEC.Updater.PatcherApplication.Download;
using ELDETEC.Updater.Common;

namespace ELDETEC.Updater.PatcherApplication
{
    public static class Program
    {
        private static readonly string mutexGuidString = @"Global\{0536272B-E33F-4bba-BFBE-B520EF7B609E}";
        /// <summary>
        /// With fewer arguments Main returns without any message.
        /// </summary>
        private static readonly int _minimalCmdLineArgsCount = 4;
        private const string _serviceProxyUrl = @"https://updates.example";

        private static MainForm _mainForm = null;

        [STAThread]
        private static void Main(string[] cmdArgs)
        {
            Application.EnableVisualStyles();

            if (cmdArgs.Length < _minimalCmdLineArgsCount)
            {
                //jeśli nie przekazano minimum 4 argumentów, to nie chce mi się ich wszystkich parsować
                return;
            }

            //conf_name
            var productFile = cmdArgs[0];

            //version
            var currentVersion = cmdArgs[1];

            //GUID
            var trackingToken = cmdArgs[2];

            //isSilent
            var isSilent = cmdArgs[3];

            // Only a missing file is handled: then the first argument becomes both Product and
            // ProductName.
            var productInformation = new ProductInformation();
            try
            {
                productInformation = ProductInformation.FromFile(productFile);
            }
            catch (FileNotFoundException)
            {
                productInformation.Product = cmdArgs[0];
                productInformation.ProductName = cmdArgs[0];
            }
            // Falls back to the built-in service address when the settings give no proxy URL.
            var proxyUrl = string.IsNullOrEmpty(productInformation.ProxyUrl) ? _serviceProxyUrl : productInformation.ProxyUrl;
            var updatingText = string.Format("Trwa już aktualizacja produktu {0}.", productInformation.Product);

            var silentMode = false;
            // Any value other than true or false, such as firstrun, leaves silentMode false.
            bool.TryParse(isSilent, out silentMode);

            try
            {
                // A token that is not in GUID format ends the program without a message.
                new Guid(trackingToken);
            }
            catch (FormatException)
            {
                return;
            }
            ServiceProxy serviceProxy;
            // firstrun is matched case-insensitively; that path only calls FirstRun and shows no
            // form.
            if (isSilent.ToLowerInvariant() == "firstrun")
            {
                serviceProxy = new ServiceProxy(proxyUrl);
                serviceProxy.FirstRun(productInformation.Product, currentVersion);
            }
            else
            {
                // Appending ProductName to a fixed global prefix lets updates of different
                // products run side by side.
                string uniqueMutexName = mutexGuidString + productInformation.ProductName;
                try
                {
                    // An existing mutex means a session for this product is running; only
                    // non-silent starts tell the user, and every such start then exits.
                    Mutex.OpenExisting(uniqueMutexName, System.Security.AccessControl.MutexRights.Synchronize);
                    if (!silentMode)
                    {
                        MessageBox.Show(updatingText, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                    return;
                }
                catch (WaitHandleCannotBeOpenedException)
                {
                    // nie ma jeszcze takiego mutexu
                }

                // Grants everyone (the world SID) ReadPermissions and Synchronize rights, so
                // processes of other users can open the Global mutex in the check above.
                System.Security.AccessControl.MutexSecurity mutexSecurity = new System.Security.AccessControl.MutexSecurity();
                System.Security.Principal.SecurityIdentifier sid = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null);
                mutexSecurity.AddAccessRule(new System.Security.AccessControl.MutexAccessRule(sid, System.Security.AccessControl.MutexRights.ReadPermissions | System.Security.AccessControl.MutexRights.Synchronize, System.Security.AccessControl.AccessControlType.Allow));
                bool createNew;
                // initiallyOwned makes this process the owner; createNew is false when another
                // process created the mutex between the check and here, and then nothing runs.
                using (Mutex mutex = new Mutex(initiallyOwned: true, name: uniqueMutexName, createdNew: out createNew, mutexSecurity: mutexSecurity))
                {
                    if (createNew)
                    {
                        serviceProxy = new ServiceProxy(proxyUrl);
                        var context = new ApplicationContext();
                        _mainForm = new MainForm(new ProductPatcher(serviceProxy, new Downloader()),
                            new SystemInfoHelper(), productInformation, currentVersion, silentMode, context);
                        if (silentMode)
                        {
                            // Under Mono the context's loop ends only when its main form's handle is
                            // destroyed, so the hidden form gets its handle before the loop starts.
                            var handle = _mainForm.Handle;
                            // Application.Run(context) does not show the form, so a silent session
                            // stays hidden until a handler calls ShowForm.
                            Application.Run(context);
                        }
                        else
                        {
                            Application.Run(_mainForm);
                        }

                        // Deletes the folder holding the downloaded setup recursively; any failure
                        // is ignored, so the mutex is still released.
                        try
                        {
                            if (!string.IsNullOrEmpty(_mainForm.SetupPathInTempDir))
                            {
                                Directory.Delete(Path.GetDirectoryName(_mainForm.SetupPathInTempDir), true);
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // Mono's NotifyIcon does not join the form's container, so it is disposed here,
                        // on this thread, before its finalizer would at exit.
                        _mainForm.NotifyIcon.Dispose();
                        // Released by the thread that acquired it, before the using block disposes
                        // it.
                        mutex.ReleaseMutex();
                    }
                }

            }
        }
    }
}
