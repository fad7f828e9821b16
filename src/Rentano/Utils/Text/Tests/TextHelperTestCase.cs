/*
 * Row-driven tests that fix the exact output of the TextHelper string functions. Each Row gives an
 * input and the expected result, and the test compares them with Assert.AreEqual. The rows
 * therefore act as a specification of how line breaks, tabs and repeated substrings are rewritten,
 * including what null input returns.
 */
using System;
using MbUnit.Framework;

namespace Rentano.Utils.Text.Tests
{
    [TestFixture]
    [Author("Jan Testowy", "jan.testowy@mail.example")]
    [TestsOn(typeof(TextHelper))]
    public class TextHelperTestCase
    {
        /// <summary>
        /// The rows require each "\r\n" and each lone "\n" to become a single "\r", while a lone
        /// "\r" stays as it is; for example "\r\r\n" becomes "\r\r".
        /// </summary>
        [Test]
        [Row("\r\n\n too \r\r\n to", "\r\r too \r\r to")]
        [Row("\r\n  \n too \r\r\n to", "\r\r  \r\r too \r\r to")]
        [Row("\r\n  too   \r to", "\r\r  too   \r to")]
        [Row("\r\n  too   \r to \n", "\r\r  too   \r to \r")]
        [Row("\r\n  \n too \r\r\n to", "\r\r  \r\r too \r\r to")]
        public void UnixToDosTest(string test, string expected)
        {
            Assert.AreEqual(TextHelper.UnixToDos(test), expected);
        }

        /// <summary>
        /// The first row requires null to pass through as null; the second shows a tab and a "\n"
        /// simply dropped, leaving the spaces around them.
        /// </summary>
        [Test]
        [Row(null, null)]
        [Row("too \tno \n to", "too no  to")]
        [Row("\r\n too \r\r\n to", "  too   to")]
        [Row("\r\n  \n too \r\r\n to", "    too   to")]
        [Row("\r\n  too   \r to", "  too   to")]
        public void ClearTest(string test, string expected)
        {
            Assert.AreEqual(TextHelper.Clear(test), expected);
        }

        [Test]
        [Row(null, null)]
        [Row("\r\n\n too \r\r\n to", @"________too__to")]
        [Row("\r\n  \n too \r\r\n to", @"________too__to")]
        [Row("\r\n  too   \r to", @"________too___to")]
        public void ToSafeFileTest(string test, string expected)
        {
            Assert.AreEqual(TextHelper.ToSafeFile(test), expected);
        }

        /// <summary>
        /// An empty replacement removes the line breaks outright. The last row marks an
        /// ArgumentNullException as expected, so that row passes only if the call throws.
        /// </summary>
        [Test]
        [Row(null, null, null)]
        [Row("\r\n\n too \r\r\n to", ".", "....too....to")]
        [Row("\r\n  \n too \r\r\n to", ".", "....too....to")]
        [Row("\r\n  too   \r to", " ", "    too     to")]
        [Row("\r\n  too   \r to", "", "  too   to")]
        [Row("\r\n  too   \r to", "a", "\r\n  too   \r to", ExpectedException = typeof(ArgumentNullException))]
        public void ReplaceLineBreaksTest(string test, string replacement, string expected)
        {
            Assert.AreEqual(TextHelper.ReplaceLineBreaks(test, replacement), expected);
        }

        [Test]
        [Row(null, null)]
        [Row("to\r\n to\n\ttoo", "to to\ttoo")]
        [Row("to to\n\ntoo", "to to\ntoo")]
        [Row("\r\n  too   \r to", "  too   to")]
        [Row("\r\n  \n too \r\r\n to", "   too  to")]
        public void RemoveLineBreaksTest(string test, string expected)
        {
            Assert.AreEqual(TextHelper.RemoveLineBreaks(test), expected);
        }

        /// <summary>
        /// Only null text with null search must throw; null text with an empty search returns null,
        /// and empty text returns empty for any search.
        /// </summary>
        [Test]
        [Row(null, null, null, ExpectedException = typeof(ArgumentNullException))]
        [Row(null, "", null)]
        [Row("", null, "")]
        [Row("", "\r\n", "")]
        [Row("    too  to", "  ", "    too to")]
        [Row("too too too\n\r\n\r too to too", " ", "too too\ntoo to too")]
        [Row("too too too\n\r\n\r too to too", "too", " too too \r\n\r too to ")]
        public void RemoveMoreThanOneTest(string test, string search, string expected)
        {
            Assert.AreEqual(TextHelper.RemoveMoreThanOne(test, search), expected);
        }
    }
}
