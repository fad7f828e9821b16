/*
 * Tests PasswordChecker, whose counts, entropy, strength and days to guess are read from
 * properties after Check has been given a password. One checker instance serves every row, so each
 * test calls Check before reading its results.
 */
using MbUnit.Framework;

namespace Rentano.Utils.Encryption.Tests
{
    [TestFixture]
    [Author("Adam Nowak", "adam.nowak@mail.example")]
    [TestsOn(typeof(PasswordChecker))]
    [Category("Text")]
    public class PasswordCheckerTestCase
    {
        readonly PasswordChecker passwordChecker = new PasswordChecker();

        /// <summary>
        /// For "zzLZ3t81#", the expected counts are: length 9; lowercase z, z and t, giving 3;
        /// uppercase L and Z, giving 2; digits 3, 8 and 1, giving 3; and # as the single special
        /// character.
        /// </summary>
        [Test]
        [Row("ad3a2a8fa4bcc3bee9f748214e", 26, 11, 0, 15, 0)]
        [Row("zzLZ3t81#", 9, 3, 2, 3, 1)]
        [Row("", 0, 0, 0, 0, 0)]
        [Row("1234567890", 10, 0, 0, 10, 0)]
        public void CheckCharsTest(string testPassword, int expectedLength,
            int expectedLowerCase, int expectUpperCase, int expectedDigits, int expectedSpecial)
        {
            passwordChecker.Check(testPassword);
            Assert.AreEqual(passwordChecker.PasswordLength, expectedLength);
            Assert.AreEqual(passwordChecker.LowerCaseCount, expectedLowerCase);
            Assert.AreEqual(passwordChecker.UpperCaseCount, expectUpperCase);
            Assert.AreEqual(passwordChecker.DigitCount, expectedDigits);
            Assert.AreEqual(passwordChecker.SpecialCount, expectedSpecial);
        }

        /// <summary>
        /// IsAcceptable is asserted twice with the same five numbers: once in the form that takes
        /// the password, and once, after Check, in the form that uses the checked password. Only
        /// the rows holding both an uppercase letter and a special character are expected to pass.
        /// </summary>
        [Test]
        [Row("ad3a2a8fa4bcc3bee9f748214e", false)]
        [Row("1234567890", false)]
        [Row("ad3a2a8fa4bcc3bee9f748214e@B", true)]
        [Row("add2781103fd5a51B58a98ec48@B", true)]
        public void AccaeptableTest(string testPassword, bool expected)
        {
            Assert.AreEqual(passwordChecker.IsAcceptable(testPassword, 1, 1, 1, 1, 8), expected);
            passwordChecker.Check(testPassword);
            Assert.AreEqual(passwordChecker.IsAcceptable(1, 1, 1, 1, 8), expected);
        }

        /// <summary>
        /// The rows fix strength boundaries: 72 bits expects Medium and 73 expects High. The empty
        /// password expects 0 bits and Low.
        /// </summary>
        [Test]
        [Row("1234567890", 42, PasswordStrength.Low)]
        [Row("a8b4i2t6706$", 72, PasswordStrength.Medium)]
        [Row("RMmWy38#ab", 73, PasswordStrength.High)]
        [Row("ad3a2a8fa4bcc3bee9f748214e", 125, PasswordStrength.Excellent)]
        [Row("bf2b5b0e230e656d52628ab0a50fe6efd25fa1b5", 160, PasswordStrength.Impossible)]
        [Row("", 0, PasswordStrength.Low)]
        public void EnthropyTest(string testPassword, int expected, PasswordStrength expectedStrength)
        {
            passwordChecker.Check(testPassword);
            Assert.AreEqual(passwordChecker.EntropyInBits, expected);
            Assert.AreEqual(expectedStrength, passwordChecker.Strength);
        }

        [Test]
        [Row("1234567890", 3)]
        [Row("ad3a2a8fa4bcc3bee9f748214e", 9681455)]
        [Row("zzLZ3t81#", 45)]
        [Row("", 0)]
        public void DaysToGuessTest(string testPassword, int expected)
        {
            passwordChecker.Check(testPassword);
            Assert.AreEqual(passwordChecker.DaysToGuess, expected);
        }
    }
}
