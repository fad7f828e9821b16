/*
 * MbUnit fixture for Base64Encoder that checks both directions. FromString is compared against
 * fixed expected byte arrays, and ToString against expected text for a byte array that is shifted
 * down by one after each check.
 */
using Rentano.Utils.Encryption;
using MbUnit.Framework;

namespace Rentano.Utils.Encryption.Tests
{
    [TestsOn(typeof(Base64Encoder))]
    [TestFixture]
    class Base64EncoderTestCase
    {
        /// <summary>
        /// A single encoder instance serves both tests, which only call its methods.
        /// </summary>
        private readonly Base64Encoder BEncoder = new Base64Encoder();

        [Test]
        public void FromStringTest()
        {
            string[] hexa = {"FFAA1C8F", "1A4F2341CCD0", "1A2B",     "BB10E799",   "01A2C389"};
            byte[][] bytes = 
            {
            new byte[] { 0x14, 0x50, 0x0, 0xD4, 0x2F, 0x05 },
            new byte[] { 0xD4, 0x0E, 0x05, 0xDB, 0x7E, 0x35, 0x8, 0x20, 0xF4 },
            new byte[] { 0xD4, 0x0D, 0x81 },
            new byte[] { 0x4, 0x1D, 0x74, 0x13, 0xBF, 0x7D }, 
            new byte[] { 0xD3, 0x50, 0x36, 0xB, 0x7F, 0x3D }};
            // Each index pairs an input string in hexa with the byte array at the same index in
            // bytes.
            for (int i = 0; i < bytes.Length; ++i)
            {
                byte[] res = BEncoder.FromString(hexa[i]);
                for (int j = 0; j < res.Length; ++j)
                    Assert.AreEqual(bytes[i][j], res[j]);
            }
        }

        [Test]
        public void ToStringTest()
        {
            byte[] arrayToEncode = { 0x7B, 0x15, 0xFB, 0x48, 0x42, 0xC9, 0x9F, 0xA2 };

            string[] dataEncoded = {
            "exX7SELJn6I=",
            "ehT6R0HInqE=",
            "eRP5RkDHnaA=",
            "eBL4RT/GnJ8=",
            "dxH3RD7Fm54=" };

            // arr refers to the same array as arrayToEncode, so the decrements in the loop change
            // it too. The five expected strings follow that sequence: 0x7B, 0x15, ... then 0x7A,
            // 0x14, ... and so on.
            byte[] arr = arrayToEncode;
            for (int i = 0; i < dataEncoded.Length; ++i)
            {
                string s = BEncoder.ToString(arr);
                Assert.AreEqual(dataEncoded[i], s);

                //zmień tablicę
                for (int j = 0; j < arr.Length; ++j) --arr[j];
            }
        }//ToStringTest
    }//Base64EncoderTestCase
}//namespace Rentano.Utils.Encryption.Tests
