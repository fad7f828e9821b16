/*
 * Checks HexEncoder in both directions against hand-built tables: FromString turns each hex string
 * into its bytes, and ToString turns bytes into lowercase hex, two characters per byte.
 */
using MbUnit.Framework;

using Rentano.Utils.Configuration;

namespace Rentano.Utils.Encryption.Tests
{
	[TestFixture, Author("Tester Two", "tester.two@mail.example"),
	TestsOn(typeof(PasswordChecker))]
	internal class HexEncoderTestCase
	{
	    readonly HexEncoder HEncoder = new HexEncoder();

		[Test]
		public void FromStringTest()
		{
			string[] inputArray = 
            {
                "FFAA1C8F",
                "1A4F2341CCD0",
                "1A2B",
                "BB10E799",
                "01A2C389"
            };

            byte[][] bytes =
            {
                new byte[] {255, 170,  28, 143},
                new byte[] { 26,  79,  35,  65, 204, 208},
                new byte[] { 26,  43},
                new byte[] {187,  16, 231, 153},
                new byte[] {  1, 162, 195, 137},
            };

            // Each expected row pairs with the string at the same index; for example "1A2B" gives
            // 0x1A = 26 and 0x2B = 43.
            for (int i = 0; i < bytes.Length; ++i)
            {
                byte[] output = HEncoder.FromString(inputArray[i]);

                for(int j=0; j<output.Length; ++j)
                    Assert.AreEqual(bytes[i][ j], output[j]);
            }
		}

		[Test]
		public void ToStringTest()
		{
            byte[] bytes = new byte[]{123, 21, 251, 72, 66, 201, 159, 162};
			
			string[] outputString = 
            {
                "7b15fb4842c99fa2",
                "7a14fa4741c89ea1",
                "7913f94640c79da0",
                "7812f8453fc69c9f",
                "7711f7443ec59b9e"
            };

            // inputBytes refers to the same array as bytes, so the decrements below change both;
            // each pass lowers every byte by one, e.g. 123 (7b) becomes 122 (7a), which is why
            // each expected string steps down from the one before.
            byte[] inputBytes = bytes;

            for (int i = 0; i < outputString.Length; ++i)
            {
                string outputByte = HEncoder.ToString(inputBytes);
				
				Assert.AreEqual(outputString[i], outputByte);

                for (int j = 0; j < inputBytes.Length; ++j)
                    --inputBytes[j];
            }
		}
	}
}
