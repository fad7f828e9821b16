/*
 * Dialog that edits the proxy kept by ProxySettings. On Load it shows the stored proxy and
 * credentials. The user can choose the system's default proxy or a manual host and port with
 * optional credentials, and the browser menu can fill host and port from a browser's proxy. The
 * two check boxes drive one handler that enables only the fields that apply. Save either clears
 * the configuration or validates the port and host and stores them, and the dialog stays open on
 * any validation or address error.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace Rentano.Utils.ProxyManager {
  /// <summary>
  /// Screen on which the user sets the proxy that <see cref="ProxySettings"/> keeps
  /// </summary>
  public class ManagerForm : Form {
    private IContainer components;
    private CheckBox checkBoxDefault;
    private Label labelHost;
    private TextBox textBoxHost;
    private Label labelPort;
    private TextBox textBoxPort;
    private Button buttonBrowserSettings;
    private CheckBox checkBoxAuthentication;
    private Label labelUsername;
    private TextBox textBoxUsername;
    private Label labelPassword;
    private TextBox textBoxPassword;
    private Button buttonSave;
    private Button buttonCancel;
    private ContextMenu contextMenuBrowsers;
    private MenuItem menuItemFirefox;
    private MenuItem menuItemMozilla;
    private MenuItem menuItemOpera;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.checkBoxDefault = new System.Windows.Forms.CheckBox();
      this.labelHost = new System.Windows.Forms.Label();
      this.textBoxHost = new System.Windows.Forms.TextBox();
      this.labelPort = new System.Windows.Forms.Label();
      this.textBoxPort = new System.Windows.Forms.TextBox();
      this.buttonBrowserSettings = new System.Windows.Forms.Button();
      this.checkBoxAuthentication = new System.Windows.Forms.CheckBox();
      this.labelUsername = new System.Windows.Forms.Label();
      this.textBoxUsername = new System.Windows.Forms.TextBox();
      this.labelPassword = new System.Windows.Forms.Label();
      this.textBoxPassword = new System.Windows.Forms.TextBox();
      this.buttonSave = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.contextMenuBrowsers = new System.Windows.Forms.ContextMenu();
      this.menuItemFirefox = new System.Windows.Forms.MenuItem();
      this.menuItemMozilla = new System.Windows.Forms.MenuItem();
      this.menuItemOpera = new System.Windows.Forms.MenuItem();
      this.SuspendLayout();
      // 
      // checkBoxDefault
      // 
      this.checkBoxDefault.AutoSize = true;
      this.checkBoxDefault.Location = new System.Drawing.Point(12, 12);
      this.checkBoxDefault.Name = "checkBoxDefault";
      this.checkBoxDefault.Size = new System.Drawing.Size(250, 17);
      this.checkBoxDefault.TabIndex = 0;
      this.checkBoxDefault.Text = "Użyj domyślnego serwera proxy systemu";
      this.checkBoxDefault.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
      // 
      // labelHost
      // 
      this.labelHost.AutoSize = true;
      this.labelHost.Location = new System.Drawing.Point(12, 42);
      this.labelHost.Name = "labelHost";
      this.labelHost.Text = "Adres:";
      // 
      // textBoxHost
      // 
      this.textBoxHost.Location = new System.Drawing.Point(90, 39);
      this.textBoxHost.Name = "textBoxHost";
      this.textBoxHost.Size = new System.Drawing.Size(150, 20);
      this.textBoxHost.TabIndex = 1;
      // 
      // labelPort
      // 
      this.labelPort.AutoSize = true;
      this.labelPort.Location = new System.Drawing.Point(246, 42);
      this.labelPort.Name = "labelPort";
      this.labelPort.Text = "Port:";
      // 
      // textBoxPort
      // 
      this.textBoxPort.Location = new System.Drawing.Point(282, 39);
      this.textBoxPort.Name = "textBoxPort";
      this.textBoxPort.Size = new System.Drawing.Size(50, 20);
      this.textBoxPort.TabIndex = 2;
      // 
      // buttonBrowserSettings
      // 
      this.buttonBrowserSettings.ContextMenu = this.contextMenuBrowsers;
      this.buttonBrowserSettings.Location = new System.Drawing.Point(90, 65);
      this.buttonBrowserSettings.Name = "buttonBrowserSettings";
      this.buttonBrowserSettings.Size = new System.Drawing.Size(242, 23);
      this.buttonBrowserSettings.TabIndex = 3;
      this.buttonBrowserSettings.Text = "Ustawienia z przeglądarki...";
      this.buttonBrowserSettings.Click += new System.EventHandler(this.OnBrowserSettingsClick);
      // 
      // contextMenuBrowsers
      // 
      this.contextMenuBrowsers.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
      this.menuItemFirefox,
      this.menuItemMozilla,
      this.menuItemOpera});
      // 
      // menuItemFirefox
      // 
      this.menuItemFirefox.Name = "menuItemFirefox";
      this.menuItemFirefox.Text = "Firefox";
      this.menuItemFirefox.Click += new System.EventHandler(this.OnBrowserClick);
      // 
      // menuItemMozilla
      // 
      this.menuItemMozilla.Name = "menuItemMozilla";
      this.menuItemMozilla.Text = "Mozilla";
      this.menuItemMozilla.Click += new System.EventHandler(this.OnBrowserClick);
      // 
      // menuItemOpera
      // 
      this.menuItemOpera.Name = "menuItemOpera";
      this.menuItemOpera.Text = "Opera";
      this.menuItemOpera.Click += new System.EventHandler(this.OnBrowserClick);
      // 
      // checkBoxAuthentication
      // 
      this.checkBoxAuthentication.AutoSize = true;
      this.checkBoxAuthentication.Location = new System.Drawing.Point(12, 100);
      this.checkBoxAuthentication.Name = "checkBoxAuthentication";
      this.checkBoxAuthentication.Size = new System.Drawing.Size(250, 17);
      this.checkBoxAuthentication.TabIndex = 4;
      this.checkBoxAuthentication.Text = "Serwer proxy wymaga uwierzytelnienia";
      this.checkBoxAuthentication.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
      // 
      // labelUsername
      // 
      this.labelUsername.AutoSize = true;
      this.labelUsername.Location = new System.Drawing.Point(12, 130);
      this.labelUsername.Name = "labelUsername";
      this.labelUsername.Text = "Użytkownik:";
      // 
      // textBoxUsername
      // 
      this.textBoxUsername.Location = new System.Drawing.Point(90, 127);
      this.textBoxUsername.Name = "textBoxUsername";
      this.textBoxUsername.Size = new System.Drawing.Size(242, 20);
      this.textBoxUsername.TabIndex = 5;
      // 
      // labelPassword
      // 
      this.labelPassword.AutoSize = true;
      this.labelPassword.Location = new System.Drawing.Point(12, 156);
      this.labelPassword.Name = "labelPassword";
      this.labelPassword.Text = "Hasło:";
      // 
      // textBoxPassword
      // 
      this.textBoxPassword.Location = new System.Drawing.Point(90, 153);
      this.textBoxPassword.Name = "textBoxPassword";
      this.textBoxPassword.PasswordChar = '*';
      this.textBoxPassword.Size = new System.Drawing.Size(242, 20);
      this.textBoxPassword.TabIndex = 6;
      // 
      // buttonSave
      // 
      this.buttonSave.Location = new System.Drawing.Point(176, 190);
      this.buttonSave.Name = "buttonSave";
      this.buttonSave.Size = new System.Drawing.Size(75, 23);
      this.buttonSave.TabIndex = 7;
      this.buttonSave.Text = "Zapisz";
      this.buttonSave.Click += new System.EventHandler(this.OnSaveClick);
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(257, 190);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 8;
      this.buttonCancel.Text = "Anuluj";
      this.buttonCancel.Click += new System.EventHandler(this.OnCancelClick);
      // 
      // ManagerForm
      // 
      this.AcceptButton = this.buttonSave;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(344, 225);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
      this.checkBoxDefault, this.labelHost, this.textBoxHost, this.labelPort, this.textBoxPort,
      this.buttonBrowserSettings, this.checkBoxAuthentication, this.labelUsername, this.textBoxUsername,
      this.labelPassword, this.textBoxPassword, this.buttonSave, this.buttonCancel});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ManagerForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Ustawienia serwera proxy";
      this.Load += new System.EventHandler(this.OnFormLoad);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    /// <summary>
    /// Default constructor
    /// </summary>
    public ManagerForm() {
      InitializeComponent();
    }

    /// <summary>
    /// Shows what ProxySettings holds: no proxy leaves the system's default checked, stored
    /// credentials check the authentication.
    /// </summary>
    private void OnFormLoad(object sender, EventArgs e) {
      Uri proxyUri = ProxySettings.GetProxyUri();
      ShowProxy(proxyUri);
      // The as-cast gives null for null or for credentials of another type, which leaves both
      // fields empty.
      NetworkCredential credential = ProxySettings.GetCredentials() as NetworkCredential;
      if (credential != null) {
        textBoxUsername.Text = credential.UserName;
        textBoxPassword.Text = credential.Password;
      }
      // Authentication counts as on only when a stored user name is non-empty.
      checkBoxAuthentication.Checked = textBoxUsername.Text.Length > 0;
      checkBoxDefault.Checked = proxyUri == null;
      // Called directly because setting Checked raises CheckedChanged only when the value changes;
      // with a proxy stored, checkBoxDefault stays false and the fields would otherwise keep their
      // designer state.
      OnCheckedChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// The manual fields work only without the system's default proxy, the user name and password
    /// only with authentication.
    /// </summary>
    private void OnCheckedChanged(object sender, EventArgs e) {
      bool manual = !checkBoxDefault.Checked;
      textBoxHost.Enabled = manual;
      textBoxPort.Enabled = manual;
      buttonBrowserSettings.Enabled = manual;
      checkBoxAuthentication.Enabled = manual;
      // The user name and password fields need both a manual proxy and authentication; choosing
      // the default proxy disables them even if authentication stays checked.
      textBoxUsername.Enabled = manual && checkBoxAuthentication.Checked;
      textBoxPassword.Enabled = manual && checkBoxAuthentication.Checked;
    }

    private void OnBrowserSettingsClick(object sender, EventArgs e) {
      // The point is in button coordinates, so (0, Height) opens the menu just below the button,
      // aligned to its left edge.
      contextMenuBrowsers.Show(buttonBrowserSettings, new Point(0, buttonBrowserSettings.Height));
    }

    /// <summary>
    /// Fills host and port from the chosen browser's proxy, when it has one.
    /// </summary>
    private void OnBrowserClick(object sender, EventArgs e) {
      Uri proxyUri;
      // Any sender other than the Firefox or Mozilla item, including the Opera item, falls to the
      // Opera branch.
      if (sender == menuItemFirefox)
        proxyUri = ProxySettings.GetFirefoxProxyUri();
      else if (sender == menuItemMozilla)
        proxyUri = ProxySettings.GetMozillaProxyUri();
      else
        proxyUri = ProxySettings.GetOperaProxyUri();
      ShowProxy(proxyUri);
    }

    private void ShowProxy(Uri proxyUri) {
      // A null proxy leaves host and port unchanged, so picking a browser without a proxy does not
      // erase what was typed.
      if (proxyUri != null) {
        textBoxHost.Text = proxyUri.Host;
        textBoxPort.Text = proxyUri.Port.ToString();
      }
    }

    /// <summary>
    /// Saves the settings and closes; a wrong port or address is shown in a message box and the
    /// form stays open.
    /// </summary>
    private void OnSaveClick(object sender, EventArgs e) {
      if (checkBoxDefault.Checked) {
        // The typed host, port and credentials are discarded when the default proxy is chosen.
        ProxySettings.ClearConfiguration();
      } else {
        int port;
        // The port is checked before the host: "abc", an empty field, "0" and "-5" are rejected,
        // while "8080" passes.
        if (!int.TryParse(textBoxPort.Text, out port) || port <= 0) {
          ShowError("Port musi być liczbą większą od zera.");
          return;
        }
        if (string.IsNullOrEmpty(textBoxHost.Text)) {
          ShowError("Podaj adres serwera proxy.");
          return;
        }
        // A UriFormatException from saving is caught so the user can correct the address without
        // the dialog closing.
        try {
          // Without authentication, null credentials are stored, even if the user name and
          // password fields still hold text.
          if (checkBoxAuthentication.Checked)
            ProxySettings.SetProxySettings(textBoxHost.Text, port, textBoxUsername.Text, textBoxPassword.Text);
          else
            ProxySettings.SetProxySettings(textBoxHost.Text, port, null, null);
        } catch (UriFormatException) {
          ShowError("Niepoprawny adres serwera proxy.");
          return;
        }
      }
      // OK tells a ShowDialog caller that the settings were saved.
      DialogResult = DialogResult.OK;
      Close();
    }

    private void OnCancelClick(object sender, EventArgs e) {
      // ProxySettings is left unchanged; the button's DialogResult makes ShowDialog return Cancel.
      Close();
    }

    private void ShowError(string text) {
      // Passing this as the owner makes the message box modal to this dialog.
      MessageBox.Show(this, text, "Blad zapisu", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
  }
}
