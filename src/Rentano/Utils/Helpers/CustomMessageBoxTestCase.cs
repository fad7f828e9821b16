/*
 * Tests built on NUnit and NUnitForms that pin how CustomMessageBox behaves. The dialog is built
 * through the static GetMessageBox overloads. Most tests build a dialog and show it modelessly
 * with Show. They then read its child controls by name through tester objects and compare them
 * with the dialog's own properties. The child controls are infoLabel, warningLabel, linkLabel,
 * checkBox, textBox, progressBar and the buttons, whose names equal their texts. Together the
 * tests fix which buttons each MessageBoxButtons value yields and which button becomes
 * AcceptButton and CancelButton for each default-button choice. They also fix the 0 to 100
 * progress range and the ArgumentNullException for a null info text or caption.
 */
namespace Rentano.Utils.Helpers
{
    using NUnit.Framework;
    using NUnit.Extensions.Forms;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// NUnitFormTest is the NUnitForms base class. Testers find controls by name among open forms,
    /// so every test that reads controls through a tester calls Show first.
    /// </summary>
    [TestFixture]
    public class CustomMessageBoxTestCase : NUnitFormTest
    {
        #region Method on Main Thread
        /// <summary>
        /// Returning false makes NUnitForms run the tests on the normal, visible desktop instead of
        /// a hidden one, so the dialogs shown here really appear on screen.
        /// </summary>
        public override bool UseHidden
        {
            get
            {
                return false;
            }
        }

        #endregion

        [Test]
        public void GetMessageBoxTest1()
        {
            // The one-argument overload sets only the info text. The next asserts show that the
            // caption is string.Empty and that no buttons are created.
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info");
            Assert.AreEqual(string.Empty, dialog.MessageBoxCaption);
            dialog.Show();

            // test dialog
            Assert.IsTrue(dialog.Visible);
            Assert.AreEqual(0, dialog.Buttons.Count);

            // LabelTester finds the label by control name. Its indexer reads a property by name
            // and returns it as object, so this compares the label's Text with the string the
            // dialog also exposes as InfoText.
            LabelTester infoLabel = new LabelTester("infoLabel");
            Assert.AreEqual("test info", infoLabel["Text"]);
            Assert.AreEqual("test info", dialog.InfoText);
        }

        [Test]
        public void GetMessaageBoxTest2()
        {
            // With a caption argument, MessageBoxCaption holds it, and after Show the form's own
            // Text carries the same value. Without a MessageBoxButtons argument there are still no
            // buttons.
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption");
            Assert.AreEqual("test caption", dialog.MessageBoxCaption);

            dialog.Show();
            Assert.IsTrue(dialog.Visible);
            Assert.AreEqual(0, dialog.Buttons.Count);

            LabelTester infoLabel = new LabelTester("infoLabel");
            Assert.AreEqual("test caption", dialog.Text);
            Assert.AreEqual("test info text", infoLabel["Text"]);
        }

        [Test]
        public void GetMessageBoxTest3()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.YesNo);
            dialog.Show();

            Assert.IsTrue(dialog.Visible);
            // YesNo yields exactly two buttons, and they are created by GetMessageBox itself.
            Assert.AreEqual(2, dialog.Buttons.Count);
            Assert.AreEqual("test caption", dialog.Text);

            LabelTester infoLabel = new LabelTester("infoLabel");            
            Assert.AreEqual("test info text", infoLabel["Text"]);
        }

        [Test]
        public void GetMessageBoxTest4()
        {
            // Passing an icon does not change the button count: OKCancel still gives two buttons.
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            dialog.Show();

            Assert.IsTrue(dialog.Visible);
            Assert.AreEqual(2, dialog.Buttons.Count);
            Assert.AreEqual("test caption", dialog.Text);

            LabelTester infoLabel = new LabelTester("infoLabel");
            Assert.AreEqual("test info text", infoLabel["Text"]);
        }

        [Test]
        public void GetMessageBoxTest5()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            // All the optional parts are set before Show. Each one fills its own named child
            // control (warningLabel, linkLabel, checkBox), and that control's Text must match
            // afterwards.
            dialog.InfoIcon = SystemIcons.Information;
            dialog.WarningText = "ala ma kota";
            dialog.LinkText = "to jest calkiem krotki link";
            dialog.CheckBoxText = "a to jest checkBox";
            dialog.Show();
            Assert.IsTrue(dialog.Visible);

            LabelTester warningLabel = new LabelTester("warningLabel");
            LabelTester infoLabel = new LabelTester("infoLabel");            
            // ControlTester is enough for the check box and the link label because the asserts
            // only read the generic Text and Visible properties.
            ControlTester chekBox = new ControlTester("checkBox");
            ControlTester linkLabel = new ControlTester("linkLabel");

            Assert.AreEqual("ala ma kota", warningLabel["Text"]);
            Assert.AreEqual("to jest calkiem krotki link", linkLabel["Text"]);
            Assert.AreEqual("a to jest checkBox", chekBox["Text"]);            
            Assert.AreEqual("test info text", infoLabel["Text"]);

            // Setting each optional text to null while the dialog is shown must hide its control
            // at once. Convert.ToBoolean turns the tester's object result into a bool for the
            // assert.
            dialog.LinkText = null;
            Assert.IsFalse(System.Convert.ToBoolean(linkLabel["Visible"]));
            dialog.CheckBoxText = null;
            Assert.IsFalse(System.Convert.ToBoolean(chekBox["Visible"]));
            dialog.WarningText = null;
            Assert.IsFalse(System.Convert.ToBoolean(warningLabel["Visible"]));
        }

        [Test]
        public void GetMessageBoxTest6()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption text",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
            // Setting TextBoxText before Show makes the textBox control visible and fills it with
            // the given text.
            dialog.TextBoxText = "al a ma ktoa zdfa faagk adgaioera";
            dialog.Show();

            TextBoxTester textBox = new TextBoxTester("textBox");            
            Assert.IsTrue((bool)textBox["Visible"]);
            Assert.AreEqual("al a ma ktoa zdfa faagk adgaioera", textBox["Text"]);
        }

        #region DefaultButtons tests

        // box1
        [Test]
        public void DefaultButtonsTest1()
        {
            // AbortRetryIgnore yields buttons named Przerwij, Ponów and Ignoruj, in that order;
            // the standard-button tests tie them to Abort, Retry and Ignore. With Button1,
            // AcceptButton is Buttons[0].
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button1);
            dialog.Name = "messageBox";
            dialog.Show();
            // These ButtonTesters only look the buttons up by name. The asserts compare
            // dialog.Buttons directly.
            ButtonTester firstButton = new ButtonTester("Przerwij");
            ButtonTester secondButton = new ButtonTester("Ponów");
            ButtonTester thirdButton = new ButtonTester("Ignoruj");
            Assert.AreEqual(dialog.AcceptButton, dialog.Buttons[0]);
            // This set has no Cancel-result button, so CancelButton stays null whichever default
            // is chosen.
            Assert.AreEqual(dialog.CancelButton, null);
        }

        [Test]
        public void DefaultButtonsTest2()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button2);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("Przerwij");
            ButtonTester secondButton = new ButtonTester("Ponów");
            ButtonTester thirdButton = new ButtonTester("Ignoruj");
            // Button2 maps to index 1, so the default-button value works as a zero-based position
            // in Buttons.
            Assert.AreEqual(dialog.AcceptButton, dialog.Buttons[1]);
            Assert.AreEqual(dialog.CancelButton, null);
        }

        [Test]
        public void DefaultButtonsTest3()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button3);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("Przerwij");
            ButtonTester secondButton = new ButtonTester("Ponów");
            ButtonTester thirdButton = new ButtonTester("Ignoruj");
            // Button3 selects the third button, index 2, which exists here because the set has
            // three buttons.
            Assert.AreEqual(dialog.AcceptButton, dialog.Buttons[2]);
            Assert.AreEqual(dialog.CancelButton, null);
        }

        // box2
        [Test]
        public void DefaultButtonsTest4()
        {
            // YesNoCancel gives Tak, Nie and Anuluj; the standard-button tests tie them to Yes, No
            // and Cancel.
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button1);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("Tak");
            ButtonTester secondButton = new ButtonTester("Nie");
            ButtonTester thirdButton = new ButtonTester("Anuluj");
            Assert.AreEqual(dialog.AcceptButton, dialog.Buttons[0]);
            // The Cancel-result button, Buttons[2], becomes CancelButton whichever button is the
            // default.
            Assert.AreEqual(dialog.CancelButton, dialog.Buttons[2]);
        }

        [Test]
        public void DefaultButtonsTest5()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button2);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("Tak");
            ButtonTester secondButton = new ButtonTester("Nie");
            ButtonTester thirdButton = new ButtonTester("Anuluj");
            
            Assert.AreEqual(dialog.AcceptButton, dialog.Buttons[1]);
            Assert.AreEqual(dialog.CancelButton, dialog.Buttons[2]);
        }

        [Test]
        public void DefaultButtonsTest6()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button3);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("Tak");
            ButtonTester secondButton = new ButtonTester("Nie");
            ButtonTester thirdButton = new ButtonTester("Anuluj");
            
            // With Button3 the same Anuluj button is both AcceptButton and CancelButton; the
            // dialog allows this overlap.
            Assert.AreEqual(dialog.AcceptButton, dialog.Buttons[2]);
            Assert.AreEqual(dialog.CancelButton, dialog.Buttons[2]);
        }

        // box3
        [Test]
        public void DefaultButtonsTest7()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button1);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("Tak");
            ButtonTester secondButton = new ButtonTester("Nie");
            
            Assert.AreEqual(dialog.AcceptButton, dialog.Buttons[0]);
            // YesNo has no Cancel-result button, so CancelButton is null for both default choices.
            Assert.AreEqual(dialog.CancelButton, null);
        }

        [Test]
        public void DefaultButtonsTest8()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button2);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("Tak");
            ButtonTester secondButton = new ButtonTester("Nie");
            
            Assert.AreEqual(dialog.AcceptButton, dialog.Buttons[1]);
            Assert.AreEqual(dialog.CancelButton, null);
        }

        // box4
        [Test]
        public void DefaultButtonsTest9()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button1);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("Ponów");
            ButtonTester secondButton = new ButtonTester("Anuluj");
            
            // RetryCancel gives Ponów, then Anuluj. Anuluj at index 1 is CancelButton in all three
            // RetryCancel tests.
            Assert.AreEqual(dialog.AcceptButton, dialog.Buttons[0]);
            Assert.AreEqual(dialog.CancelButton, dialog.Buttons[1]);
        }

        [Test]
        public void DefaultButtonsTest10()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button2);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("Ponów");
            ButtonTester secondButton = new ButtonTester("Anuluj");

            Assert.AreEqual(dialog.AcceptButton, dialog.Buttons[1]);
            // Button2 on this two-button set picks the Cancel button as the default too, so both
            // properties point at Buttons[1].
            Assert.AreEqual(dialog.CancelButton, dialog.Buttons[1]);
        }

        [Test]
        public void DefaultButtonsTest11()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
               MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button3);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("Ponów");
            ButtonTester secondButton = new ButtonTester("Anuluj");

            // Button3 asks for index 2 while Count is 2. The dialog does not fail; it leaves
            // AcceptButton null while CancelButton is still set.
            Assert.AreEqual(null, dialog.AcceptButton);
            Assert.AreEqual(dialog.CancelButton, dialog.Buttons[1]);
        }

        // box5
        [Test]
        public void DefaultButtonsTest12()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button1);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("OK");
            ButtonTester secondButton = new ButtonTester("Anuluj");
            // OKCancel behaves like RetryCancel: OK sits at index 0 and Anuluj at index 1 serves
            // as CancelButton.
            Assert.AreEqual(dialog.AcceptButton, dialog.Buttons[0]);
            Assert.AreEqual(dialog.CancelButton, dialog.Buttons[1]);
        }

        [Test]
        public void DefaultButtonsTest13()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button2);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("OK");
            ButtonTester secondButton = new ButtonTester("Anuluj");

            Assert.AreEqual(dialog.AcceptButton, dialog.Buttons[1]);
            Assert.AreEqual(dialog.CancelButton, dialog.Buttons[1]);
        }

        [Test]
        public void DefaultButtonsTest14()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button3);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("OK");
            ButtonTester secondButton = new ButtonTester("Anuluj");

            // As with RetryCancel, an out-of-range Button3 gives no AcceptButton but keeps the
            // Cancel button.
            Assert.AreEqual(null, dialog.AcceptButton);
            Assert.AreEqual(dialog.CancelButton, dialog.Buttons[1]);
        }

        // box6
        [Test]
        public void DefaultButtonsTest15()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button1);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("OK");

            // With OK alone, the single button is both AcceptButton and CancelButton, so Enter and
            // Escape both press it.
            Assert.AreEqual(dialog.AcceptButton, dialog.Buttons[0]);
            Assert.AreEqual(dialog.CancelButton, dialog.Buttons[0]);
        }

        [Test]
        public void DefaultButtonsTest16()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button2);
            dialog.Name = "messageBox";
            dialog.Show();
            ButtonTester firstButton = new ButtonTester("OK");

            // Button2 goes past the one-button set, so AcceptButton is null, yet the OK button is
            // still CancelButton.
            Assert.AreEqual(null, dialog.AcceptButton);
            Assert.AreEqual(dialog.Buttons[0], dialog.CancelButton);
        }

        [Test]
        public void DefaultButtonsTest17()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button3);
            dialog.Name = "messageBox";
            dialog.Show();

            // No ButtonTester is built here; only the dialog's state is checked. Button3 gives the
            // same result as Button2.
            Assert.AreEqual(null, dialog.AcceptButton);
            Assert.AreEqual(dialog.Buttons[0], dialog.CancelButton);
        }

        // box7
        [Test]
        public void DafaultButtonsTest18()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test info text", "test caption",
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button3);
            dialog.Name = "messageBox";
            dialog.Show();

            // An out-of-range default on a set without a Cancel-result button leaves both
            // properties null.
            Assert.AreEqual(null, dialog.AcceptButton);
            Assert.AreEqual(null, dialog.CancelButton);
        }

        #endregion

        [Test]
        public void AddButtonTest()
        {
            // AddButton works without Show. It appends the given instance to Buttons, here next to
            // the OK button that GetMessageBox already created.
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test", "test", MessageBoxButtons.OK);
            Button thirdButton = new Button();
            dialog.AddButton(thirdButton);
            Assert.Contains(thirdButton, dialog.Buttons);
        }

        [Test]
        public void SetStandardMessageBoxButtonsTest1()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test", "test", MessageBoxButtons.AbortRetryIgnore,
                MessageBoxIcon.Asterisk);
            dialog.Show();

            Assert.IsTrue(dialog.Visible);
            // AbortRetryIgnore yields three buttons. Each button's Name equals its Text, which
            // lets ButtonTester find it by its visible label.
            Assert.AreEqual(3, dialog.Buttons.Count);
            ButtonTester firstButton = new ButtonTester("Przerwij");
            ButtonTester secondButton = new ButtonTester("Ponów");
            ButtonTester thirdButton = new ButtonTester("Ignoruj");
            Assert.AreEqual("Przerwij", firstButton["Text"]);
            Assert.AreEqual("Przerwij", firstButton["Name"]);
            Assert.AreEqual(DialogResult.Abort, firstButton["DialogResult"]);
            // Clicking a button copies its DialogResult onto the form. Each later click overwrites
            // that value, so each check has to follow its own click directly.
            firstButton.Click();
            Assert.AreEqual(DialogResult.Abort, dialog.DialogResult);
            Assert.AreEqual("Ponów", secondButton["Text"]);
            Assert.AreEqual("Ponów", secondButton["Name"]);
            Assert.AreEqual(DialogResult.Retry, secondButton["DialogResult"]);
            secondButton.Click();
            Assert.AreEqual(DialogResult.Retry, dialog.DialogResult);
            Assert.AreEqual("Ignoruj", thirdButton["Text"]);
            Assert.AreEqual("Ignoruj", thirdButton["Name"]);
            Assert.AreEqual(DialogResult.Ignore, thirdButton["DialogResult"]);
            thirdButton.Click();
            Assert.AreEqual(DialogResult.Ignore, dialog.DialogResult);
        }

        [Test]
        public void SetStandardMessageBoxButtonsTest2()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test", "test", MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question);
            dialog.Show();

            Assert.IsTrue(dialog.Visible);
            // OKCancel gives the OK and Anuluj buttons, whose results are OK and Cancel.
            Assert.AreEqual(2, dialog.Buttons.Count);
            ButtonTester okButton = new ButtonTester("OK");
            ButtonTester cancelButton = new ButtonTester("Anuluj");
            Assert.AreEqual("OK", okButton["Text"]);
            Assert.AreEqual("OK", okButton["Name"]);
            Assert.AreEqual(DialogResult.OK, okButton["DialogResult"]);
            okButton.Click();
            Assert.AreEqual(DialogResult.OK, dialog.DialogResult);

            Assert.AreEqual("Anuluj", cancelButton["Text"]);
            Assert.AreEqual("Anuluj", cancelButton["Name"]);
            Assert.AreEqual(DialogResult.Cancel, cancelButton["DialogResult"]);
            cancelButton.Click();
            Assert.AreEqual(DialogResult.Cancel, dialog.DialogResult);
        }

        [Test]
        public void SetStandardMessageBoxButtonsTest3()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test", "test", MessageBoxButtons.RetryCancel,
                MessageBoxIcon.Hand);
            dialog.Show();

            Assert.IsTrue(dialog.Visible);
            // RetryCancel gives Ponów and Anuluj, whose results are Retry and Cancel.
            Assert.AreEqual(2, dialog.Buttons.Count);
            ButtonTester retryButton = new ButtonTester("Ponów");
            ButtonTester cancelButton = new ButtonTester("Anuluj");
            Assert.AreEqual("Ponów", retryButton["Text"]);
            Assert.AreEqual("Ponów", retryButton["Name"]);
            Assert.AreEqual(DialogResult.Retry, retryButton["DialogResult"]);
            retryButton.Click();
            Assert.AreEqual(DialogResult.Retry, dialog.DialogResult);

            Assert.AreEqual("Anuluj", cancelButton["Text"]);
            Assert.AreEqual("Anuluj", cancelButton["Name"]);
            Assert.AreEqual(DialogResult.Cancel, cancelButton["DialogResult"]);
            cancelButton.Click();
            Assert.AreEqual(DialogResult.Cancel, dialog.DialogResult);
        }

        [Test]
        public void SetStandardMessageBoxButtonsTest4()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test", "test", MessageBoxButtons.YesNo,
                MessageBoxIcon.Asterisk);
            dialog.Show();

            Assert.IsTrue(dialog.Visible);
            // YesNo gives Tak and Nie, whose results are Yes and No.
            Assert.AreEqual(2, dialog.Buttons.Count);

            ButtonTester yesButton = new ButtonTester("Tak");
            ButtonTester noButton = new ButtonTester("Nie");
            Assert.AreEqual("Tak", yesButton["Text"]);
            Assert.AreEqual("Tak", yesButton["Name"]);
            Assert.AreEqual(DialogResult.Yes, yesButton["DialogResult"]);
            yesButton.Click();
            Assert.AreEqual(DialogResult.Yes, dialog.DialogResult);

            Assert.AreEqual("Nie", noButton["Text"]);
            Assert.AreEqual("Nie", noButton["Name"]);
            Assert.AreEqual(DialogResult.No, noButton["DialogResult"]);
            noButton.Click();
            Assert.AreEqual(DialogResult.No, dialog.DialogResult);
        }

        [Test]
        public void SetStandardMessageBoxButtonsTest5()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("test", "test", MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Asterisk);
            dialog.Show();

            Assert.IsTrue(dialog.Visible);
            // YesNoCancel gives three buttons, with the Yes, No and Cancel results in that order.
            Assert.AreEqual(3, dialog.Buttons.Count);
            ButtonTester yesButton = new ButtonTester("Tak");
            ButtonTester noButton = new ButtonTester("Nie");
            ButtonTester cancelButton = new ButtonTester("Anuluj");
            Assert.AreEqual("Tak", yesButton["Text"]);
            Assert.AreEqual("Tak", yesButton["Name"]);
            Assert.AreEqual(DialogResult.Yes, yesButton["DialogResult"]);
            yesButton.Click();
            Assert.AreEqual(DialogResult.Yes, dialog.DialogResult);

            Assert.AreEqual("Nie", noButton["Text"]);
            Assert.AreEqual("Nie", noButton["Name"]);
            Assert.AreEqual(DialogResult.No, noButton["DialogResult"]);
            noButton.Click();
            Assert.AreEqual(DialogResult.No, dialog.DialogResult);

            Assert.AreEqual("Anuluj", cancelButton["Text"]);
            Assert.AreEqual("Anuluj", cancelButton["Name"]);
            Assert.AreEqual(DialogResult.Cancel, cancelButton["DialogResult"]);
            cancelButton.Click();
            Assert.AreEqual(DialogResult.Cancel, dialog.DialogResult);
        }

        [Test]
        public void RemoveButtonTest()
        {
            // The two-argument overload starts with no buttons, so removing the one added button
            // empties the list. RefreshButtons is called both with one button and with none, and
            // must not throw in either state.
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("text info", "test caption");
            Button thirdButton = new Button();
            dialog.AddButton(thirdButton);
            Assert.Contains(thirdButton, dialog.Buttons);
            dialog.RefreshButtons();
            dialog.RemoveButton(thirdButton);
            Assert.IsEmpty(dialog.Buttons);
            dialog.RefreshButtons();
        }

        [Test]
        public void RemoveAllButtonsTest()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("text info", "test caption",
                MessageBoxButtons.YesNoCancel);
            // The three standard buttons exist right after GetMessageBox, before any Show, and
            // RemoveAllButtons clears them all.
            Assert.AreEqual(3, dialog.Buttons.Count);
            dialog.RemoveAllButtons();
            Assert.IsEmpty(dialog.Buttons);
        }

        [Test]
        public void ProgressBarVisibleTest()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("text info", "test caption",
                MessageBoxButtons.YesNoCancel);
            // Both progress properties are set before Show. The value is then read back from the
            // control and from the dialog, and both must equal 34.
            dialog.ProgressBarVisible = true;
            dialog.ProgressBarValue = 34;
            dialog.Show();
            Assert.IsTrue(dialog.Visible);
            ControlTester progressBar = new ControlTester("progressBar");
            Assert.IsTrue((bool)progressBar["Visible"]);
            Assert.IsTrue(dialog.ProgressBarVisible);
            Assert.AreEqual(34, progressBar["Value"]);
            Assert.AreEqual(34, dialog.ProgressBarValue);
        }

        [Test]
        [ExpectedException(typeof(System.ArgumentOutOfRangeException))]
        public void ProgressBarValueException1Test()
        {
            // The parameterless constructor is enough to reach the range check: -1 is just below
            // the lower bound and must throw ArgumentOutOfRangeException.
            CustomMessageBox dialog = new CustomMessageBox();
            dialog.ProgressBarValue = -1;
        }

        [Test]
        [ExpectedException(typeof(System.ArgumentOutOfRangeException))]
        public void ProgressBarValueException2Test()
        {
            CustomMessageBox dialog = new CustomMessageBox();
            // 101 is one above the upper bound of 100 and throws the same exception.
            dialog.ProgressBarValue = 101;
        }

        [Test]
        public void DisposableTest()
        {
            // The using block checks that construction and Dispose run without error on a dialog
            // that was never shown.
            using (CustomMessageBox dialog = new CustomMessageBox())
            {
                Assert.IsNotNull(dialog);
            }
        }

        [Test]
        public void ButtonMakerTest()
        {
            // ButtonMaker is static, so a button can be built before any dialog exists. The
            // handler passed here does nothing.
            Button button = CustomMessageBox.ButtonMaker("text", DialogResult.Retry, (s, args) => { });
            Assert.IsNotNull(button);
            // With a plain label, Name and Text both equal the given text, and DialogResult is the
            // value passed in.
            Assert.AreEqual("text", button.Name);
            Assert.AreEqual("text", button.Text);
            Assert.AreEqual(DialogResult.Retry, button.DialogResult);
        }

        [Test]
        public void SetCustomMessageBoxButtonsTest()
        {
            CustomMessageBox dialog = CustomMessageBox.GetMessageBox("text", "text", MessageBoxButtons.OK);
            dialog.RemoveAllButtons();
            // After RemoveAllButtons, the ButtonMaker button is the only one left, so Count is 1.
            dialog.AddButton(CustomMessageBox.ButtonMaker("text...", DialogResult.Retry, (s, args) => { }));
            dialog.Show();
            Assert.IsTrue(dialog.Visible);
            Assert.AreEqual(1, dialog.Buttons.Count);
            // Passing the dialog limits the search to that form. The lookup uses "text" because,
            // for the label "text...", the asserts show that Name drops the trailing dots while
            // Text keeps them.
            ButtonTester button = new ButtonTester("text", dialog);
            Assert.AreEqual("text...", button["Text"]);
            Assert.AreEqual("text", button["Name"]);
        }

        [Test]
        [ExpectedException(typeof (System.ArgumentNullException))]
        public void GetMessageBox1InfoEmpty()
        {
            // The ExpectedException attribute makes this test pass only if ArgumentNullException
            // escapes. Every overload, from one to five arguments, rejects a null info text.
            CustomMessageBox.GetMessageBox(null);
        }

        [Test]
        [ExpectedException(typeof (System.ArgumentNullException))]
        public void GetMessageBox2InfoEmpty()
        {
            CustomMessageBox.GetMessageBox(null, "test caption");
        }

        [Test]
        [ExpectedException(typeof (System.ArgumentNullException))]
        public void GetMessageBox2CaptionEmpty()
        {
            // A null caption is rejected too, even though the one-argument overload falls back to
            // an empty caption.
            CustomMessageBox.GetMessageBox("test info", null);
        }

        [Test]
        [ExpectedException(typeof (System.ArgumentNullException))]
        public void GetMessageBox3InfoEmpty()
        {
            CustomMessageBox.GetMessageBox(null, "test caption", MessageBoxButtons.YesNoCancel);
        }

        [Test]
        [ExpectedException(typeof (System.ArgumentNullException))]
        public void GetMessageBox3CaptionEmpty()
        {
            CustomMessageBox.GetMessageBox("test", null, MessageBoxButtons.YesNoCancel);
        }

        [Test]
        [ExpectedException(typeof (System.ArgumentNullException))]
        public void GetMessageBox4InfoEmpty()
        {
            CustomMessageBox.GetMessageBox(null, "test caption", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Hand);
        }

        [Test]
        [ExpectedException(typeof (System.ArgumentNullException))]
        public void GetMessageBox4CaptionEmpty()
        {
            CustomMessageBox.GetMessageBox("test", null, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Hand);
        }

        [Test]
        [ExpectedException(typeof (System.ArgumentNullException))]
        public void GetMessageBox5InfoEmpty()
        {
            // The default-button argument does not affect the null checks: the info text is
            // checked here with Button3, and the caption below with Button2.
            CustomMessageBox.GetMessageBox(null, "test caption", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button3);
        }

        [Test]
        [ExpectedException(typeof (System.ArgumentNullException))]
        public void GetMessageBox5CaptionEmpty()
        {
            CustomMessageBox.GetMessageBox("test", null, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button2);
        }
    }
}
