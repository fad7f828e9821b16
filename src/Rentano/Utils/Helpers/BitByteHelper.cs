using System;
using System.Security.Cryptography;

namespace Rentano.Utils.Helpers
{
    /// <summary>
    /// Klasa zawierająca pomocnicze metody działające na bajtach i 32-bitowych wartościach ze znakiem
    /// </summary>
    public class BitByteHelper
    {
        /// <summary>
        /// Zwraca 32-bitową wartość całkowitą ze znakiem wygenerowaną losowo
        /// </summary>
        /// <returns>wartość losowa jako 32-bitowa wartość całkowita ze znakiem</returns>
        public static int GetRandom()
        {
            byte[] randomBytes = new byte[4];
            // GetNonZeroBytes makes every byte 1 to 255, so no byte of the result is ever zero
            // before the mask.
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
                generator.GetNonZeroBytes(randomBytes);
            int result = 0;
            for (int i = 0; i < 4; i++)
            {
                result |= randomBytes[i] << i * 8;
            }
            // The mask clears the top four bits, so the result is always in 0..0x0FFFFFFF and
            // never negative.
            return result & 0x0fffffff;
        }

        /// <summary>
        /// Zwraca podtablicę wskazanej tablicy
        /// </summary>
        /// <param name="array">Wskazana tablica</param>
        /// <param name="start">Pozycja, od której ma zacząć kopiować elementy (wymagane param &lt; array.Length &gt;= 0)</param>
        /// <param name="length">Liczba kopiowanych elementów (wymagane param &lt; array.Length - start)</param>
        /// <returns>Podtablica o wskazanych elementach</returns>
        public static byte[] GetSubArray(byte[] array, int start, int length)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            // start must point inside the array, so an empty array always throws, even when length
            // is 0.
            if(start < 0 || start >= array.Length)
                throw new ArgumentOutOfRangeException("start");
            // length may equal array.Length - start, which copies up to the end; for example a
            // 10-byte array with start 7 takes length 0..3.
            if (length < 0 || length > array.Length - start)
                throw new ArgumentOutOfRangeException("length");
            byte[] result = new byte[length];
            Array.ConstrainedCopy(array, start, result, 0, length);
            return result;
        }

        /// <summary>
        /// Zwraca 64-bitową wartość całkowitą ze znakiem utworzoną z co najwyżej 8 bajtów wskazanej tablicy
        /// </summary>
        /// <param name="bytes">Wskazana tablica</param>
        /// <returns>64-bitwa wartość całkowita ze znakiem</returns>
        public static long ConvertByteArrayToLong(params byte[] bytes)
        {
            if (bytes == null)
                throw new ArgumentNullException("bytes");
            // The bytes are little-endian, so the first element is the lowest byte; {0x01, 0x02}
            // gives 0x0201 = 513.
            if (bytes.Length > 8)
                throw new ArgumentOutOfRangeException("bytes");

            ulong result = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                // The ulong cast keeps the shift 64-bit; an int shift would wrap at 32 and lose
                // bytes 4..7.
                result |= ((ulong)bytes[i] << i * 8);
            }
            // With eight bytes and the top bit set in the last one, the cast gives a negative
            // long.
            return (long)result;
        }

        /// <summary>
        /// Zwraca tablicę o dł. 8 elementów będących 8 bajtami wskazanej 64-bitowej wartości calkowitej ze znakiem
        /// </summary>
        /// <param name="data">Wskazana 64-bitowa wartość calkowita ze znakiem</param>
        /// <returns>Tablica o dł. 8 elementów będących 8 bajtami wskazanej 64-bitowej wartości calkowitej ze znakiem</returns>
        public static byte[] ConvertLongToByteArray(long data)
        {
            byte[] bytes = new byte[8];
            for (int i = 0; i < bytes.Length; i++)
            {
                // Little-endian, the inverse of ConvertByteArrayToLong; the arithmetic shift only
                // adds sign bits above the byte that is masked.
                bytes[i] |= (byte)((data >> (i * 8)) & 0xFF);
            }
            return bytes;
        }
    }
}
