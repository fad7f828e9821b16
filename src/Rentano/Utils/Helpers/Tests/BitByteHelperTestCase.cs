/*
 * Tests BitByteHelper's byte utilities with MbUnit: slicing a byte array by start and length,
 * packing up to eight bytes into a long, unpacking a long into bytes, and drawing a random number.
 * Each method gets a success test. The slicing and packing methods also get tests that expect
 * argument exceptions on null or out-of-range input.
 */
using MbUnit.Framework;

namespace Rentano.Utils.Helpers.Tests
{
    [TestFixture]
    public class BitByteHelperTestCase
    {
        [Test]
        public void GetSubArrayTest()
        {
            byte[] source = { 1, 2, 3, 4, 5 };
            byte[] goodExpectedResult = { 3, 4, 5 };
            byte[] emtyExpectedResult = new byte[0];



            // Slicing from index 2 for 3 bytes ends exactly at the array's end, so a slice that
            // reaches the last element must be accepted.
            Assert.AreEqual(goodExpectedResult, BitByteHelper.GetSubArray(source, 2, 3));
            // A zero length yields an empty array rather than an exception.
            Assert.AreEqual(emtyExpectedResult, BitByteHelper.GetSubArray(source, 0, 0));
            // Starting at 0 gives {1, 2, 3}, which shows the start offset is applied.
            Assert.AreNotEqual(goodExpectedResult, BitByteHelper.GetSubArray(source, 0, 3));
        }

        [Test]
        [ExpectedArgumentNullException]
        public void GetSubArrayErrorTest1()
        {
            BitByteHelper.GetSubArray(null, 1, 3);
        }

        [Test]
        [ExpectedArgumentException]
        public void GetSubArrayErrorTest2a()
        {
            BitByteHelper.GetSubArray(new byte[] { 1, 2, 3 }, -1, 1);
        }

        [Test]
        [ExpectedArgumentException]
        public void GetSubArrayErrorTest2b()
        {
            // Start 4 lies past the end of a three-byte array, so it must be rejected.
            BitByteHelper.GetSubArray(new byte[] { 1, 2, 3 }, 4, 1);
        }

        [Test]
        [ExpectedArgumentException]
        public void GetSubArrayErrorTest3a()
        {
            BitByteHelper.GetSubArray(new byte[] { 1, 2, 3 }, 0, -1);
        }

        [Test]
        [ExpectedArgumentException]
        public void GetSubArrayErrorTest3b()
        {
            // Four bytes from index 0 overrun a three-byte array.
            BitByteHelper.GetSubArray(new byte[] { 1, 2, 3 }, 0, 4);
        }


        [Test]
        public void ConvertByteArrayToLongTest()
        {
            byte[] source1 = { 1, 2, 3, 4, 5, 6, 7, 8 };
            byte[] source2 = { 1, 2, 3, 4, 5 };
            // 578437695752307201 is 0x0807060504030201, so the first array byte is the least
            // significant, which means little-endian order.
            long expectedValue1 = 578437695752307201;
            // 21542142465 is 0x0504030201: five bytes fill only the low end, and the missing high
            // bytes count as zero.
            long expectedValue2 = 21542142465;
            // 67305985 is 0x04030201, the value of the first four bytes alone, so this catches a
            // conversion that stops after four bytes.
            long unexpectedValue1 = 67305985;


            Assert.AreEqual(expectedValue1, BitByteHelper.ConvertByteArrayToLong(source1));
            Assert.AreEqual(expectedValue2, BitByteHelper.ConvertByteArrayToLong(source2));
            Assert.AreNotEqual(unexpectedValue1, BitByteHelper.ConvertByteArrayToLong(source1));
        }

        [Test]
        [ExpectedArgumentNullException]
        public void ConvertArrayToLongErrorTest1()
        {
            BitByteHelper.ConvertByteArrayToLong(null);
        }

        [Test]
        [ExpectedArgumentException]
        public void ConvertArrayToLongErrorTest2()
        {
            // Nine bytes exceed the eight a long holds, so the conversion must refuse them.
            byte[] source1 = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            BitByteHelper.ConvertByteArrayToLong(source1);
        }


        [Test]
        public void ConvertLongToByteArrayTest()
        {
            long p1 = 578437695752307201;
            long p2 = 21542142465;
            byte[] expectedResult1 = { 1, 2, 3, 4, 5, 6, 7, 8 };
            // The result is eight bytes long even for a small value: the low bytes come first and
            // the unused high bytes trail as zeros.
            byte[] expectedResult2 = { 1, 2, 3, 4, 5, 0, 0, 0 };
            byte[] unexpectedResult1 = { 1, 2, 3, 4, 0, 0, 0, 0 };

            BitByteHelper.ConvertLongToByteArray(p1);

            Assert.AreEqual(expectedResult1, BitByteHelper.ConvertLongToByteArray(p1));
            Assert.AreEqual(expectedResult2, BitByteHelper.ConvertLongToByteArray(p2));
            Assert.AreNotEqual(unexpectedResult1, BitByteHelper.ConvertLongToByteArray(p1));
        }

        [Test]
        public void GetRandomTest()
        {
            // Only a strictly positive result passes, so zero or a negative value fails.
            Assert.GreaterThan(BitByteHelper.GetRandom(), 0);

        }
    }
}
