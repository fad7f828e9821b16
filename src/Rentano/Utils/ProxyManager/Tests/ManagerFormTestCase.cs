using System.Windows.Forms;
using NUnit.Extensions.Forms;
using NUnit.Framework;

namespace Rentano.Utils.ProxyManager.Tests
{
    [TestFixture]
    public class ManagerFormTestCase : NUnitFormTest
    {
        #region FIELDS

        private ManagerForm _form;

        private ButtonTester _buttonCancel;
        private ButtonTester _buttonSave;
        private ButtonTester _buttonBrowsers;
        private CheckBoxTester _checkBoxDefault;

        private CheckBoxTester _checkBoxAuthentication;

        private MenuItemTester _menuItemFirefox;
        private MenuItemTester _menuItemMozilla;
        private MenuItemTester _menuItemOpera;

        private TextBoxTester _textBoxHost;
        private TextBoxTester _textBoxPort;
        private TextBoxTester _textBoxUsername;
        private TextBoxTester _textBoxPassword; 
	    
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Returning false makes NUnitForms show the forms on the visible desktop instead of a
        /// separate hidden one.
        /// </summary>
        public override bool UseHidden
        {
            get { return false; }
        } 
	
        #endregion
        
        #region TESTS

        public override void Setup()
        {
            base.Setup();
            // The settings are stored before the form is created. CheckBoxDefaultTest and
            // CheckBoxAuthenticationTest rely on the starting state the form shows for them:
            // default box cleared, authentication box checked, and all fields enabled.
            ProxySettings.SetProxySettings("10.22.0.1", 8080, "user", "pass");

            ShowNewForm();

            // DoEvents lets the form finish showing before Visible is asserted.
            Application.DoEvents();
            Assert.IsTrue(_form.Visible);

            // Testers find controls by name on the current _form instance, so a newly shown form
            // needs PrepareTesters again.
            PrepareTesters();
        }


        private void ShowNewForm()
        {
            _form = new ManagerForm();
            _form.Show();
        }

        private void PrepareTesters()
        {
            _checkBoxDefault = new CheckBoxTester("checkBoxDefault", _form);
            _checkBoxAuthentication = new CheckBoxTester("checkBoxAuthentication", _form);
            
            _textBoxHost = new TextBoxTester("textBoxHost", _form);
            _textBoxPort = new TextBoxTester("textBoxPort", _form);
            _textBoxUsername = new TextBoxTester("textBoxUsername", _form);
            _textBoxPassword = new TextBoxTester("textBoxPassword", _form);

            _buttonSave = new ButtonTester("buttonSave", _form);
            _buttonCancel = new ButtonTester("buttonCancel", _form);
            _buttonBrowsers = new ButtonTester("buttonBrowserSettings", _form);  
        }

        public override void TearDown()
        {
            base.TearDown();
            // The IsDisposed check skips a form that has already been torn down by the time
            // TearDown runs.
            if (_form != null && !_form.IsDisposed)
                _form.Dispose();
        }

        //--------------------------------------------------------------
        // tests
        //--------------------------------------------------------------

        [Test]
        public void CheckBoxDefaultTest()
        {
            // diagnostyka
            Assert.IsFalse(_checkBoxDefault.Checked);
            // All proxy fields must start enabled so that the disabling after the click is a real
            // change.
            Assert.IsTrue(_textBoxHost.Properties.Enabled);
            Assert.IsTrue(_textBoxPort.Properties.Enabled);
            Assert.IsTrue(_checkBoxAuthentication.Properties.Enabled);
            Assert.IsTrue(_textBoxUsername.Properties.Enabled);
            Assert.IsTrue(_textBoxPassword.Properties.Enabled);
            Assert.IsTrue(_buttonBrowsers.Properties.Enabled);
            
            // klikamy na to badziejstwo i oczekujemy znaczących zmian
            _checkBoxDefault.Click();
            // DoEvents lets the check box handler run before the enabled states are read.
            Application.DoEvents();

            Assert.IsTrue(_checkBoxDefault.Checked);
            // Checking the default-proxy box is expected to disable host, port, authentication,
            // credentials and the browser settings button all at once.
            Assert.IsFalse(_textBoxHost.Properties.Enabled);
            Assert.IsFalse(_textBoxPort.Properties.Enabled);
             
            Assert.IsFalse(_checkBoxAuthentication.Properties.Enabled);
            Assert.IsFalse(_textBoxUsername.Properties.Enabled);
            Assert.IsFalse(_textBoxPassword.Properties.Enabled);
             
            Assert.IsFalse(_buttonBrowsers.Properties.Enabled);   
        }

        [Test]
        public void CheckBoxAuthenticationTest()
        {
            _checkBoxAuthentication.Click();
            Application.DoEvents();

            // Setup stored credentials, so the authentication box starts checked. One click clears
            // it and is expected to disable the username and password boxes.
            Assert.IsFalse(_checkBoxAuthentication.Checked);
            Assert.IsFalse(_textBoxUsername.Properties.Enabled);
            Assert.IsFalse(_textBoxPassword.Properties.Enabled);
        }

        [Test][Ignore("Może ktoś wymyśli, czemu to nie działa...")]
        public void ButtonBrowserSettingsTest()
        {
            _buttonBrowsers.Click();
            Application.DoEvents();
            
            // trzeba pobierać testery po kliknięciu :( 
            _menuItemFirefox = new MenuItemTester("menuItemFirefox", _form);
            _menuItemMozilla = new MenuItemTester("menuItemMozilla", _form);
            _menuItemOpera = new MenuItemTester("menuItemOpera", _form);
         
            Assert.IsTrue(_menuItemFirefox.Properties.Visible);
            _menuItemFirefox.Click();
            Application.DoEvents();
            
            Assert.IsTrue(_menuItemMozilla.Properties.Visible);
            _menuItemMozilla.Click(); 
            Application.DoEvents();

            Assert.IsTrue(_menuItemOpera.Properties.Visible);
            _menuItemOpera.Click();
            Application.DoEvents();
        }

        [Test]
        public void ButtonCancelTest()
        {
            _buttonCancel = new ButtonTester("buttonCancel", _form);
            _buttonCancel.Click();
            Application.DoEvents();

            // Cancel is expected to hide the form.
            Assert.IsFalse(_form.Visible);
        }

        [Test]
        public void ButtonSaveDefaultConfigTest()
        {
            // The configuration is cleared before a new form is opened, so that form starts from
            // empty settings. The form opened by Setup is not the one tested here.
            ProxySettings.ClearConfiguration();
            ShowNewForm();
            PrepareTesters();

             _buttonSave.Click();
            Application.DoEvents();
        }

        [Test]
        public void ButtonSaveFullConfigTest()
        {
            ProxySettings.ClearConfiguration();
            ShowNewForm();
            PrepareTesters();

            _checkBoxDefault.Click();
            Application.DoEvents();
            // With a cleared configuration the default box is expected to start checked, so one
            // click unchecks it and opens the host and port fields for input.
            Assert.IsFalse(_checkBoxDefault.Checked);

            _textBoxHost.Enter("10.22.0.1");
            _textBoxPort.Enter("8080");
            Application.DoEvents();

            // Authentication is switched on before the username and password are entered, so those
            // boxes are enabled when Enter is called.
            _checkBoxAuthentication.Click();
            _textBoxUsername.Enter("user");
            _textBoxPassword.Enter("pass");
            Application.DoEvents();

            _buttonSave.Click();
            Application.DoEvents();
        }

        [Test]
        public void ButtonSaveNoAuthenticationConfigTest()
        {
            ProxySettings.ClearConfiguration();
            ShowNewForm();
            PrepareTesters();

            _checkBoxDefault.Click();
            Assert.IsFalse(_checkBoxDefault.Checked);

            _textBoxHost.Enter("10.22.0.1");
            _textBoxPort.Enter("8080");
            Application.DoEvents();

            _buttonSave.Click();
            Application.DoEvents();

            Assert.IsFalse(_form.Visible);
            // AreSame checks reference identity. With authentication left off, GetCredentials must
            // return the DefaultNetworkCredentials instance itself, not merely an equal object.
            Assert.AreSame(System.Net.CredentialCache.DefaultNetworkCredentials, ProxySettings.GetCredentials());
        }

        [Test]
        public void ButtonSavePortNotANumberTest()
        {
            // No ClearConfiguration here, so the form starts with Setup's stored proxy; only the
            // port text is made invalid.
            ShowNewForm();
            PrepareTesters();

            // The modal handler is registered before the Save click, because the message box opens
            // during that click. ConfirmModal is named as a string and looked up on this fixture.
            base.ExpectModal("Blad zapisu", "ConfirmModal");

            _textBoxHost.Enter("10.22.0.1");
            _textBoxPort.Enter("papa");
            Application.DoEvents();

            _buttonSave.Click();
            Application.DoEvents();
        }

        [Test]
        public void ButtonSavePortErrorTest()
        {
            ShowNewForm();
            PrepareTesters();

            base.ExpectModal("Blad zapisu", "ConfirmModal");

            _textBoxPort.Enter("-5");
            Application.DoEvents();

            _buttonSave.Click();
            Application.DoEvents();
        }

        [Test]
        public void ButtonSaveEmptyHostTest()
        {
            ShowNewForm();
            PrepareTesters();

            base.ExpectModal("Blad zapisu", "ConfirmModal");

            // A port of 5 is valid, so the empty host alone must trigger the error box.
            _textBoxPort.Enter("5");
            _textBoxHost.Enter("");
            Application.DoEvents();

            _buttonSave.Click();
            Application.DoEvents();
        }

        [Test]
        public void ButtonSaveHostWrongFormatTest()
        {
            ShowNewForm();
            PrepareTesters();

            base.ExpectModal("Blad zapisu", "ConfirmModal");

            // The port keeps 8080 from the stored settings, so the host text is the only thing
            // under test.
            _textBoxHost.Enter("ggg:10dfd:.222");
            Application.DoEvents();

            _buttonSave.Click();
            Application.DoEvents();
        }

        /// <summary>
        /// NUnitForms calls this when the "Blad zapisu" box appears. Clicking OK closes the box so
        /// the Save click can return and the test can finish.
        /// </summary>
        public void ConfirmModal()
        {
            MessageBoxTester tester = new MessageBoxTester("Blad zapisu");
            tester.ClickOk();
            Application.DoEvents();
        }

	    #endregion
    }
}
