/*
 * Checks hashing with the hex and Base64 encoders against the standard digests of abc. It then
 * checks PasswordChecker's counts, entropy, strength and guessing time, its acceptance rule, and
 * the output of PasswordGenerator.
 */
using System;
using Rentano.Utils.Encryption;
using Xunit;

namespace Tests
{
    public class EncryptionTests
    {
        [Fact]
        public void HashesWithEncoders()
        {
            var hex = new HexEncoder();
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Hash.SHA1Hash("abc", hex));
            Assert.Equal("kAFQmDzST7DWlj99KOF/cg==", Hash.MD5Hash("abc", new Base64Encoder()));
            // The password hash is expected to equal the SHA-1 of the password and the salt
            // joined, in that order.
            Assert.Equal(Hash.SHA1Hash("pwdsalt", hex), Hash.CreatePasswordHash("pwd", "salt", hex));
            Assert.Equal(16, hex.FromString(Hash.CreateSalt(16, hex)).Length);
            // The hex decoder is expected to skip the dashes between byte pairs.
            Assert.Equal(new byte[] { 0xAB, 0x01 }, hex.FromString("ab-01"));
            Assert.Throws<FormatException>(() => new Base64Encoder().FromString("%%"));
        }

        /// <summary>
        /// The entropy values match the length times log2 of the summed character pools, truncated.
        /// With all four classes, 9 × log2 94 ≈ 59.0; for ten digits, 10 × log2 10 ≈ 33.2; for
        /// lower case and digits, 26 × log2 36 ≈ 134.4.
        /// </summary>
        [Theory]
        [InlineData("zzLZ3t81#", 9, 3, 2, 3, 1, 59, PasswordStrength.Moderate, 27723)]
        [InlineData("aB1@aB1@aB", 10, 3, 3, 2, 2, 65, PasswordStrength.Strong, 11532855)]
        [InlineData("1234567890", 10, 0, 0, 10, 0, 33, PasswordStrength.Weak, 0)]
        [InlineData("ad3a2a8fa4bcc3bee9f748214e", 26, 11, 0, 15, 0, 134, PasswordStrength.VeryStrong, int.MaxValue)]
        [InlineData("", 0, 0, 0, 0, 0, 0, PasswordStrength.VeryWeak, 0)]
        public void PasswordCheckerRatesPasswords(string password, int length, int lower, int upper, int digits,
            int special, int entropy, PasswordStrength strength, int days)
        {
            var checker = new PasswordChecker();
            checker.Check(password);
            Assert.Equal(new[] { length, lower, upper, digits, special, entropy, days },
                new[] { checker.PasswordLength, checker.LowerCaseCount, checker.UpperCaseCount, checker.DigitCount,
                    checker.SpecialCount, checker.EntropyInBits, checker.DaysToGuess });
            Assert.Equal(strength, checker.Strength);
        }

        [Fact]
        public void PasswordCheckerAcceptance()
        {
            var checker = new PasswordChecker();
            // Only the first password has every class and at least 8 characters; the second has no
            // upper-case or special character, and the third has only 4 characters.
            Assert.True(checker.IsAcceptable("ad01bbb286@B", 1, 1, 1, 1, 8));
            Assert.False(checker.IsAcceptable("ad01bbb286dd", 1, 1, 1, 1, 8));
            Assert.False(checker.IsAcceptable("aB1@", 1, 1, 1, 1, 8));
        }

        [Fact]
        public void PasswordGeneratorMakesAcceptablePasswords()
        {
            string password = PasswordGenerator.Generate(10);
            Assert.Equal(10, password.Length);
            Assert.DoesNotContain("<", password);
            Assert.True(new PasswordChecker().IsAcceptable(password, 1, 1, 1, 1, 10));
        }
    }
}
