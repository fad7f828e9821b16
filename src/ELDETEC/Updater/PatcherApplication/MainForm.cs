/*
 * Drives one update session as a dialog plus a tray icon: the constructor subscribes to the
 * patcher's events and starts an update check at once, and each handler then rebuilds the dialog's
 * text, icon and buttons. The flow runs from the check to either a no-update balloon or a download
 * prompt, then progress, then either an error balloon or an install-or-save prompt, and finally
 * the elevated launch of the setup. Every patcher handler marshals its UI work onto the form's
 * thread. Closing normally only hides the form; a real close happens once _exitApp is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Rentano.Utils.Helpers;
using Rentano.Utils.Text;
using ELDETEC.Updater.PatcherApplication.Download;
using ELDETEC.Updater.Common;

namespace ELDETEC.Updater.PatcherApplication
{
    public class MainForm : CustomMessageBox
    {
        /// <summary>
        /// Parameterless delegate for the UI work built in each patcher handler and run either
        /// directly or through BeginInvoke.
        /// </summary>
        private delegate void InvokeDelagate();

        private const string UPDATING_format = "Aktualizacja {0}";

        /// <summary>
        /// Windows session-end messages, checked in WndProc so the form can really close during
        /// logoff or shutdown.
        /// </summary>
        private const Int32 WM_QUERYENDSESSION = 0x0011;
        private const Int32 WM_ENDSESSION = 0x0016;

        /// <summary>
        /// While false, OnClosing cancels the close and only hides the form; OnCancelUpdate, the
        /// error and no-update handlers and WndProc set it, and the install error path clears it
        /// again.
        /// </summary>
        private bool _exitApp;

        private readonly IProductPatcher _productPatcher;
        private readonly SystemInfoHelper _systemInfoHelper;
        private readonly Icon _updateIcon = new Icon(typeof(MainForm), "graphics.downloadupdate.ico");
        /// <summary>
        /// Setup URL from the last download error; a click on the error balloon opens it in the
        /// browser when it is not empty.
        /// </summary>
        private string _updateUrl;
        private readonly string _productName;
        private readonly string _currentProductVersion;
        /// <summary>
        /// Folder from ProductInformation.CopySetupTo; when it exists, InstallUpdate copies the
        /// downloaded setup there before launching it.
        /// </summary>
        private string _autoCopyAfterInstallTo = string.Empty;
        private readonly bool _isSilent = false;

        /// <summary>
        /// When true, InstallUpdate throws Win32Exception at once so its error path runs; being
        /// internal, code in the same assembly can set it.
        /// </summary>
        internal bool _forceThrowInstallUpdateException = false;

        /// <summary>
        /// Path of the downloaded setup; Program deletes the whole folder containing it after the
        /// message loop ends.
        /// </summary>
        private string _setupPathInTempDir;
        public string SetupPathInTempDir
        {
            get { return _setupPathInTempDir; }
            set { _setupPathInTempDir = value; }
        }

        private readonly ApplicationContext _applicationContext;
        /// <summary>
        /// Makes EnsureApplicationContext assign the context's MainForm at most once.
        /// </summary>
        private bool _contextSet;

        /// <summary>
        /// Every argument except applicationContext is required; a null context is allowed and only
        /// makes EnsureApplicationContext do nothing.
        /// </summary>
        public MainForm(IProductPatcher productPatcher, SystemInfoHelper systemInfoHelper,
            ProductInformation productInformation, string currentProductVersion, bool isSilent, ApplicationContext applicationContext)
        {
            if (productPatcher == null) throw new ArgumentNullException("productPatcher");
            if (systemInfoHelper == null) throw new ArgumentNullException("systemInfoHelper");
            if (productInformation == null) throw new ArgumentNullException("productInformation");
            if (string.IsNullOrEmpty(currentProductVersion)) throw new ArgumentNullException("currentProductVersion");

            _productName = productInformation.ProductName;
            _currentProductVersion = currentProductVersion;
            _productPatcher = productPatcher;
            _systemInfoHelper = systemInfoHelper;
            _isSilent = isSilent;
            _applicationContext = applicationContext;
            _autoCopyAfterInstallTo = productInformation.CopySetupTo;
            // Handlers are attached before CheckUpdate runs at the end of the constructor, so an
            // outcome raised during that call is still received.
            _productPatcher.ProgressChanged += OnProductPatcherProgressChanged;
            _productPatcher.DownloadUpdateCompleted += OnProductPatcherDownloadUpdateCompleted;
            _productPatcher.DownloadUpdateError += OnProductPatcherDownloadUpdateError;
            _productPatcher.NoUpdate += OnProductPatcherNoUpdate;
            _productPatcher.GetUpdateInformationCompleted += OnProductPatcherGetUpdateInformationCompleted;

            InitializeComponent();

            // The designer text holds a {0} placeholder that is filled with the product name here.
            notifyIcon.Text = string.Format(notifyIcon.Text, _productName);

            // sprawdzanie dostępności aktualizacji
            InfoText = string.Format("Sprawdzanie aktualizacji {0} ...", _productName);
            MessageBoxCaption = string.Format(UPDATING_format, _productName);
            InfoIcon = _updateIcon;
            ProgressBarVisible = false;
            // The outcome of the check arrives later through NoUpdate or
            // GetUpdateInformationCompleted.
            _productPatcher.CheckUpdate(productInformation.Product, _currentProductVersion);
            // InitializeComponent leaves opacity at 0; a non-silent start shows the form now,
            // while a silent one stays transparent until ShowForm raises it, so nothing appears
            // unless an update is found.
            Opacity = isSilent ? 0 : 1;
        }

        /// <summary>
        /// Exposed so Program can dispose the tray icon after the message loop ends.
        /// </summary>
        public NotifyIcon NotifyIcon
        {
            get { return notifyIcon; }
        }

        private IContainer components = null;

        /// <summary>
        /// Making this form the context's MainForm lets closing it end a loop started with
        /// Application.Run(context).
        /// </summary>
        private void EnsureApplicationContext()
        {
            if (!_contextSet && _applicationContext != null)
            {
                _applicationContext.MainForm = this;
                _contextSet = true;
            }
        }

        /// <summary>
        /// With _exitApp still false, any close request becomes a hide, leaving the tray icon and
        /// its menu working.
        /// </summary>
        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            EnsureApplicationContext();

            Hide();
            e.Cancel = !_exitApp;
        }

        private void OnRestore(object sender, EventArgs e)
        {
            EnsureApplicationContext();

            ShowForm();
        }

        /// <summary>
        /// Reached from the No buttons, the tray menu's close item and the installer callback;
        /// _exitApp is set first so Close gets past OnClosing, and Application.Exit then ends the
        /// message loop.
        /// </summary>
        private void OnCancelUpdate(object sender, EventArgs e)
        {
            EnsureApplicationContext();

            _exitApp = true;
            Close();

            Application.Exit();
        }

        /// <summary>
        /// Set once the installer starts; from then on a tray double-click no longer reopens the
        /// dialog.
        /// </summary>
        private bool _setupInProgress;
        private void OnTrayDoubleClick(object sender, EventArgs e)
        {
            if (!_setupInProgress)
            {
                EnsureApplicationContext();

                OnRestore(null, null);
            }
        }

        /// <summary>
        /// Only an error balloon with a known setup URL opens the browser; any click is then
        /// handled like the balloon closing.
        /// </summary>
        private void OnTrayBalloonTipClicked(object sender, EventArgs e)
        {
            EnsureApplicationContext();

            if (notifyIcon.BalloonTipIcon == ToolTipIcon.Error && !string.IsNullOrEmpty(_updateUrl))
            {
                SystemHelper.OpenUrlInDefaultBrowser(_updateUrl);
            }

            OnTrayBalloonTipClosed(sender, null);
        }

        /// <summary>
        /// After the error or no-update balloon _exitApp is set, so this closes the form; other
        /// balloons close without effect.
        /// </summary>
        private void OnTrayBalloonTipClosed(object sender, EventArgs e)
        {
            EnsureApplicationContext();

            if (_exitApp)
            {
                Close();
            }
        }

        /// <summary>
        /// Shows the found version and change log and asks whether to download; Yes hides the
        /// dialog and starts the download, No ends the application.
        /// </summary>
        private void OnProductPatcherGetUpdateInformationCompleted(object sender, UpdateInformationEventArgs e)
        {
            InvokeDelagate invokeDelagate = () =>
            {
                EnsureApplicationContext();

                notifyIcon.Visible = false;
                RemoveAllButtons();

                if (!string.IsNullOrEmpty(e.UpdateInformation.ProductTradeName))
                {
                    MessageBoxCaption = string.Format(UPDATING_format, e.UpdateInformation.ProductTradeName);
                }

                InfoText = string.Format("Znaleziono aktualizację do wersji {0}.\r\nCzy pobrać aktualizację ?",
                    GetNewVersionName(e.UpdateInformation));
                

                TextBoxText = e.UpdateInformation.ChangeLog;
                InfoIcon = SystemIcons.Question;
                AddButton(ButtonMaker("Tak", DialogResult.None, (delegate
                    {
                        Hide();
                        _productPatcher.DownloadUpdate();
                    })));
                AddButton(ButtonMaker("Nie", DialogResult.None, ((s, ev) => OnCancelUpdate(this, null))));
                // Buttons[0] is the first button added, so Enter triggers Yes.
                AcceptButton = Buttons[0];
                RefreshButtons();

                ShowForm();
            };

            // BeginInvoke queues the work on the UI thread without blocking the thread that raised
            // the event; on the UI thread it runs at once.
            if (InvokeRequired)
            {
                BeginInvoke(invokeDelagate);
            }
            else
            {
                invokeDelagate.DynamicInvoke();
            }
        }

        private void OnProductPatcherDownloadUpdateError(object sender, DownloadUpdateErrorEventArgs e)
        {
            // Saved outside the queued delegate; an empty URL changes the balloon text to point to
            // the application's website instead of offering a click.
            _updateUrl = e.SetupUrl;
            InvokeDelagate invokeDelagate = (delegate
            {
                EnsureApplicationContext();

                // Hiding the form also removes a visible progress dialog.
                Hide(); // trzeba to zrobić aby zamknąć ewentualne okienka z progress barem
                notifyIcon.Visible = true;
                notifyIcon.BalloonTipIcon = ToolTipIcon.Error;
                notifyIcon.BalloonTipTitle = "Błąd pobrania aktualizacji.";
                notifyIcon.BalloonTipText = string.IsNullOrEmpty(_updateUrl)
                    ? "Pobierz aktualizację bezpośrednio ze strony internetowej aplikacji."
                    : "Kliknij w ten dymek w celu ręcznego pobrania aktualizacji.";
                // The argument is the requested display time in milliseconds; _exitApp makes the
                // balloon's closing or click close the form.
                notifyIcon.ShowBalloonTip(500);
                _exitApp = true;
            });

            if (InvokeRequired)
            {
                BeginInvoke(invokeDelagate);
            }
            else
            {
                invokeDelagate.DynamicInvoke();
            }
        }

        /// <summary>
        /// Offers to install the download when IsCurrentUserAdministrator or IsReallyVista returns
        /// true; otherwise only saving a copy is offered, with a warning about missing
        /// administrator rights. The buttons are added as Yes, No and, in the install case,
        /// Save..., so Enter triggers Yes either way.
        /// </summary>
        private void OnProductPatcherDownloadUpdateCompleted(object sender, DownloadUpdateCompletedEventArgs e)
        {
            InvokeDelagate invokeDelagate = (delegate
            {
                EnsureApplicationContext();

                // Stored here so Program can delete the setup's folder after the loop ends.
                SetupPathInTempDir = e.UpdateFilePath;
                notifyIcon.Visible = false;
                ProgressBarVisible = false;
                RemoveAllButtons();
                InfoText = string.Format("Aktualizacja {0} do wersji {1} została pobrana.\r\n",
                    GetProductName(e.UpdateInformation), GetNewVersionName(e.UpdateInformation));
                InfoIcon = SystemIcons.Question;
                TextBoxText = null;

                var runAsAdmin = _systemInfoHelper.IsCurrentUserAdministrator() || _systemInfoHelper.IsReallyVista();
                if (runAsAdmin)
                {
                    AddButton(ButtonMaker("Tak", DialogResult.None, ((s, ev) => InstallUpdate(e))));
                    InfoText += "Czy chcesz zainstalować pobraną aktualizację?";
                }
                else
                {
                    InfoText += "Czy chcesz zapisać pobraną aktualizację?";
                    AddButton(ButtonMaker("Tak", DialogResult.None, ((s, ev) =>
                    {
                        Hide();
                        SaveFileAs(e.UpdateFilePath);
                        OnCancelUpdate(this, null);
                    })));
                }
                AddButton(ButtonMaker("Nie", DialogResult.None, ((s, ev) => OnCancelUpdate(this, null))));
                if (runAsAdmin)
                {
                    AddButton(ButtonMaker("Zapisz...", DialogResult.None, ((s, ev) =>
                    {
                        Hide();
                        SaveFileAs(e.UpdateFilePath);
                        OnCancelUpdate(this, null);
                    })));
                }
                AcceptButton = Buttons[0];
                RefreshButtons();
                if (!runAsAdmin)
                {
                    WarningText = "Brak uprawnień administratora.\r\nDo przeprowadzenia uaktualnienia są one niezbędne.";
                }

                ShowForm();
            });

            if (InvokeRequired)
            {
                BeginInvoke(invokeDelagate);
            }
            else
            {
                invokeDelagate.DynamicInvoke();
            }
        }

        /// <summary>
        /// UserState is cast to UpdateInformation, so the patcher must pass one with each progress
        /// report.
        /// </summary>
        private void OnProductPatcherProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var updateInformation = (UpdateInformation) e.UserState;
            InvokeDelagate invokeDelagate = (delegate
            {
                // Buttons left over from the download prompt mean this is the first report after
                // it, so the prompt's buttons and change log are cleared once; later reports only
                // update text and the bar.
                if (Buttons.Count > 0)
                {
                    InfoIcon = _updateIcon;
                    TextBoxText = null;
                    RemoveAllButtons();
                    RefreshButtons();
                }

                // The tray tooltip follows the percentage, e.g. 42 gives "Pobieranie aktualizacji
                // - 42%".
                notifyIcon.Text = string.Format("Pobieranie aktualizacji - {0}%", e.ProgressPercentage);

                if (!notifyIcon.Visible)
                {
                    notifyIcon.Visible = true;
                }
                if (!ProgressBarVisible)
                {
                    ProgressBarVisible = true;
                }

                InfoText = string.Format("Pobieranie aktualizacji {0} do wersji {1}",
                                         GetProductName(updateInformation),
                                         GetNewVersionName(updateInformation));
                ProgressBarValue = e.ProgressPercentage;
            });

            if (InvokeRequired)
            {
                BeginInvoke(invokeDelagate);
            }
            else
            {
                invokeDelagate.DynamicInvoke();
            }
        }

        /// <summary>
        /// In silent mode the application exits at once with no balloon; otherwise a no-update
        /// balloon appears, and its closing or click closes the form.
        /// </summary>
        private void OnProductPatcherNoUpdate(object sender, EventArgs e)
        {
            InvokeDelagate invokeDelagate = (delegate
            {
                EnsureApplicationContext();

                if (_isSilent)
                {
                    OnCancelUpdate(this, null); // w tym trybie nie wyświetlamy balonika tak jutra...
                }
                else
                {
                    Hide(); // trzeba to zrobić aby zamknąć ewentualne okienka z progress barem
                    notifyIcon.Visible = true;
                    notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
                    notifyIcon.BalloonTipTitle = "Brak aktualizacji.";
                    notifyIcon.BalloonTipText =
                        string.Format("W tej chwili aktualizacja produktu {0} nie jest dostępna.", _productName);
                    notifyIcon.ShowBalloonTip(500);
                    _exitApp = true;
                }
            });

            if (InvokeRequired)
            {
                BeginInvoke(invokeDelagate);
            }
            else
            {
                invokeDelagate.DynamicInvoke();
            }
        }

        /// <summary>
        /// Opacity is raised from 0, so a form started silent becomes visible the first time it has
        /// something to show.
        /// </summary>
        private void ShowForm()
        {
            EnsureApplicationContext();

            if (Opacity < 1)
            {
                Opacity = 1;
            }

            Show();
            Activate();
        }

        /// <summary>
        /// Copies the downloaded file to the place chosen in a save dialog, overwriting an existing
        /// file after the dialog's prompt; cancelling the dialog copies nothing.
        /// </summary>
        private static void SaveFileAs(string filename)
        {
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = "Pliki .exe|*.exe";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.FileName = Path.GetFileName(filename);
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.Title = "Zapis aktualizacji";
                saveFileDialog.RestoreDirectory = true;

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    File.Copy(filename, saveFileDialog.FileName, true);
                }
            }
        }

        /// <summary>
        /// Shows an installing balloon, copies the setup to the CopySetupTo folder when one is
        /// configured, then starts it elevated with /silent; the callback given to RunElevated ends
        /// the application through OnCancelUpdate.
        /// </summary>
        private void InstallUpdate(DownloadUpdateCompletedEventArgs e)
        {
            Hide();
            notifyIcon.Text = string.Format("Instalacja aktualizacji {0} ...", GetProductName(e.UpdateInformation));
            notifyIcon.Visible = true;
            notifyIcon.BalloonTipText = string.Format("Instalacja aktualizacji {0} do wersji {1}.",
                GetProductName(e.UpdateInformation),
                GetNewVersionName(e.UpdateInformation));
            notifyIcon.BalloonTipTitle = "Instalacja";
            notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
            notifyIcon.ShowBalloonTip(500);
            try
            {
                if (_forceThrowInstallUpdateException)
                {
                    throw new Win32Exception();
                }

                // The copy runs only for a non-empty folder that already exists, and replaces a
                // file of the same name there.
                if (!string.IsNullOrEmpty(_autoCopyAfterInstallTo) && Directory.Exists(_autoCopyAfterInstallTo))
                {
                    File.Copy(e.UpdateFilePath, Path.Combine(_autoCopyAfterInstallTo, Path.GetFileName(e.UpdateFilePath)), true);
                }

                SystemHelper.RunElevated(e.UpdateFilePath,
                                         (sender, args) => OnCancelUpdate(null, null),
                                         new string[] { "/silent" });
                // Set only after RunElevated returns without throwing.
                _setupInProgress = true;
            }
            catch (Exception ex) when (ex is Win32Exception || ex is IOException || ex is UnauthorizedAccessException)
            {
                notifyIcon.Visible = false;
                InfoText = "Błąd uruchomienia instalatora aktualizacji.\r\nCzy chcesz zapisać pobraną aktualizację?";
                WarningText = null;
                InfoIcon = SystemIcons.Error;
                _exitApp = false;
                _logger.ErrorException("Błąd uruchomienia instalatora aktualizacji", ex);

                RemoveAllButtons();
                AddButton(ButtonMaker("Tak", DialogResult.None, (sender, args) =>
                                                                    {
                                                                        Hide();
                                                                        SaveFileAs(e.UpdateFilePath);
                                                                        OnCancelUpdate(this, null);
                                                                    }));
                AddButton(ButtonMaker("Nie", DialogResult.None, (sender, args) => OnCancelUpdate(this, null)));
                AcceptButton = Buttons[0];
                RefreshButtons();
                ShowForm();
            }
            
        }

        /// <summary>
        /// Prefers the trade name and falls back to ProductName when the trade name is null or
        /// empty.
        /// </summary>
        private static string GetProductName(UpdateInformation updateInformation)
        {
            var productName = updateInformation.ProductName;
            if (!string.IsNullOrEmpty(updateInformation.ProductTradeName))
            {
                productName = updateInformation.ProductTradeName;
            }
            return productName;
        }

        /// <summary>
        /// Prefers the display name; e.g. NewVersion "2.1" with an empty NewVersionName gives
        /// "2.1".
        /// </summary>
        private static string GetNewVersionName(UpdateInformation updateInformation)
        {
            var version = updateInformation.NewVersion;
            if (!string.IsNullOrEmpty(updateInformation.NewVersionName))
            {
                version = updateInformation.NewVersionName;
            }
            return version;
        }

        /// <summary>
        /// _exitApp is set before default processing, so the close that follows a logoff or
        /// shutdown is not cancelled by OnClosing.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            if (message.Msg == WM_QUERYENDSESSION || message.Msg == WM_ENDSESSION)
            {
                _exitApp = true;
            }
            base.WndProc(ref message);
        }

        /// <summary>
        /// Disposes the designer components, which include the tray icon and its menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Used by InstallUpdate to log installer launch errors.
        /// </summary>
        private static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        private NotifyIcon notifyIcon;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem closeMenuItem;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.closeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon.ContextMenuStrip = this.contextMenuStrip;
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "Sprawdzanie aktualizacji {0} ...";
            this.notifyIcon.Visible = true;
            this.notifyIcon.BalloonTipClosed += new System.EventHandler(this.OnTrayBalloonTipClosed);
            this.notifyIcon.DoubleClick += new System.EventHandler(this.OnTrayDoubleClick);
            this.notifyIcon.BalloonTipClicked += new System.EventHandler(this.OnTrayBalloonTipClicked);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.ShowImageMargin = false;
            this.contextMenuStrip.Size = new System.Drawing.Size(97, 26);
            // 
            // closeMenuItem
            // 
            this.closeMenuItem.Name = "closeMenuItem";
            this.closeMenuItem.Size = new System.Drawing.Size(96, 22);
            this.closeMenuItem.Text = "&Zamknij";
            this.closeMenuItem.ToolTipText = "Zamyka aplikację";
            this.closeMenuItem.Click += new System.EventHandler(this.OnCancelUpdate);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(114, 173);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MessageBoxCaption = "Aktualizacja {0}";
            this.Name = "MainForm";
            this.Opacity = 0D;
            this.ProgressBarVisible = true;
            this.ShowIcon = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Aktualizacja {0}";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
