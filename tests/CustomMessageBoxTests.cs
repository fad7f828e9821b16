/*
 * Exercises CustomMessageBox through its public members. The theory checks which buttons each
 * MessageBoxButtons value yields, with their Polish captions, and which of them become
 * AcceptButton and CancelButton. The fact checks the argument checks, custom buttons, the optional
 * warning, link, check box and text box, the progress bar range and the removal of buttons. Each
 * form is shown and Application.DoEvents is called before Visible is read, because a control on a
 * hidden form does not report itself as visible.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Rentano.Utils.Helpers;
using Xunit;

namespace Tests
{
    public class CustomMessageBoxTests
    {
        /// <summary>
        /// Searches child controls at every depth and takes the first match; a name with no match
        /// throws IndexOutOfRangeException.
        /// </summary>
        private static bool Shown(Form form, string name)
        {
            return form.Controls.Find(name, true)[0].Visible;
        }

        /// <summary>
        /// accept and cancel are indexes into box.Buttons, with -1 meaning none. AcceptButton
        /// follows the default button and is none when that points past the last button, as Button3
        /// does for YesNo. CancelButton is Anuluj, or the lone OK button, or else none.
        /// </summary>
        [Theory]
        [InlineData(MessageBoxButtons.YesNoCancel, MessageBoxDefaultButton.Button2, "Tak Nie Anuluj", 1, 2)]
        [InlineData(MessageBoxButtons.OK, MessageBoxDefaultButton.Button2, "OK", -1, 0)]
        [InlineData(MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2, "OK Anuluj", 1, 1)]
        [InlineData(MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button3, "Tak Nie", -1, -1)]
        [InlineData(MessageBoxButtons.AbortRetryIgnore, MessageBoxDefaultButton.Button3, "Przerwij Ponów Ignoruj", 2, -1)]
        public void GetMessageBoxSetsButtons(MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton,
            string texts, int accept, int cancel)
        {
            using (var box = CustomMessageBox.GetMessageBox("info", "caption", buttons, MessageBoxIcon.Question, defaultButton))
            {
                Assert.Equal(texts, string.Join(" ", box.Buttons.Select(b => b.Text)));
                Assert.Same(accept < 0 ? null : box.Buttons[accept], box.AcceptButton);
                Assert.Same(cancel < 0 ? null : box.Buttons[cancel], box.CancelButton);
                box.Show();
                Application.DoEvents();
                Assert.Equal("caption", box.Text);
                Assert.All(box.Buttons, b => Assert.True(b.Visible));
            }
        }

        [Fact]
        public void CustomButtonsAndTexts()
        {
            Assert.Throws<ArgumentNullException>(() => CustomMessageBox.GetMessageBox(""));
            // With both strings empty, the expected parameter name is caption.
            Assert.Equal("caption", Assert.Throws<ArgumentNullException>(() => CustomMessageBox.GetMessageBox("", "")).ParamName);
            using (var box = CustomMessageBox.GetMessageBox("test info"))
            {
                box.Show();
                Application.DoEvents();
                Assert.False(Shown(box, "buttonsPanel"));
                int clicks = 0;
                box.AddButton(CustomMessageBox.ButtonMaker("Zapisz...", DialogResult.None, (s, e) => clicks++));
                box.AddButton(CustomMessageBox.ButtonMaker("Nie", DialogResult.No));
                box.RefreshButtons();
                // The expected Name is the caption without its trailing dots, and the expected gap
                // between the buttons is 8 pixels.
                Assert.Equal("Zapisz", box.Buttons[0].Name);
                Assert.Equal(box.Buttons[0].Right + 8, box.Buttons[1].Left);
                Assert.True(Shown(box, "buttonsPanel"));
                box.Buttons[0].PerformClick();
                Assert.Equal(1, clicks);

                // Any non-empty text is expected to show its control and null or empty text to
                // hide it again, and the text box is expected to turn \n into \r\n.
                box.WarningText = "ala ma kota";
                box.LinkText = "link";
                box.CheckBoxText = "checkBox";
                box.TextBoxText = "a\nb";
                Assert.True(Shown(box, "warningPanel") && Shown(box, "linkLabel") && Shown(box, "checkBox") && Shown(box, "textBox"));
                Assert.Equal("a\r\nb", box.Controls.Find("textBox", true)[0].Text);
                box.WarningText = null;
                box.LinkText = "";
                box.CheckBoxText = null;
                box.TextBoxText = null;
                Assert.False(Shown(box, "warningPanel") || Shown(box, "linkLabel") || Shown(box, "checkBox") || Shown(box, "textBox"));

                box.ProgressBarValue = 100;
                Assert.Equal(100, box.ProgressBarValue);
                // Since 100 is accepted and 101 is refused, the expected upper bound is 100.
                Assert.Throws<ArgumentOutOfRangeException>(() => box.ProgressBarValue = 101);
                box.RemoveAllButtons();
                Assert.Null(box.AcceptButton);
            }
        }
    }
}
