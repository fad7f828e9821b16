/*
 * Checks that PasswordGenerator.Generate returns a string of exactly the requested twelve
 * characters. Repeat runs the check ten times, each with a separate call.
 */
using MbUnit.Framework;

namespace Rentano.Utils.Encryption.Tests
{
    [TestFixture]
    [TestsOn(typeof(PasswordChecker))]
    [Author("Adam Nowak", "adam.nowak@mail.example")]
    public class PasswordGeneratorTestCase
    {
        /// <summary>
        /// Test się powiedzie jak string będzie 12znakowy
        /// </summary>
        [Test]
        [Repeat(10)]
        public void LengthTest()
        {
            string tmp = PasswordGenerator.Generate(12);
            Assert.AreEqual(tmp.Length, 12);
        }
    }
}
