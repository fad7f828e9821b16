using System.Security.Cryptography;
using System.Text;
using Rentano.Utils.Text;

namespace Rentano.Utils.Encryption
{
    /// <summary>
    /// Klasa udostepnia funkcji do tworzenia skrótów SHA1 oraz MD5 oraz
    /// wspiera funkcje do tworzenia hasła, w zastosowaniach biznesowych
    /// do hasła dodaje się jeszcze sól, zwiększającą komplikacje skrótu
    /// </summary>
    public sealed class Hash
    {
        /// <summary>
        /// Only static members; no instances.
        /// </summary>
        private Hash() { }

        /// <summary>
        /// Tworzy skrót przechowując hasło użytkownika
        /// </summary>
        /// <param name="pwd">Hasło</param>
        /// <param name="salt">Sól</param>
        /// <param name="encoder">encoding used to encode output</param>
        /// <returns>Zakodowane hasło</returns>
        public static string CreatePasswordHash(string pwd, string salt, IEncoder encoder)
        {
            // The salt is appended after the password. Changing the order or the joining changes
            // every stored hash.
            string saltedPwd = pwd + salt;
            return SHA1Hash(saltedPwd, encoder);
        }

        /// <summary>
        /// Tworzy SHA1 dla tekstu podanego w parametrze
        /// </summary>
        /// <param name="plain">Tekst wejściowy</param>
        /// <param name="encoder">encoding used to encode output</param>
        /// <returns>Skrót SHA1</returns>
        public static string SHA1Hash(string plain, IEncoder encoder)
        {
            return CalculateHash(new SHA1CryptoServiceProvider(), plain, encoder);
        }

        /// <summary>
        /// Tworzy MD5 dla tekstu podanego w parametrze
        /// </summary>
        /// <param name="plain">Tekst wejściowy</param>
        /// <param name="encoder">encoding used to encode output</param>
        /// <returns>Skrót MD5</returns>
        public static string MD5Hash(string plain, IEncoder encoder)
        {
            return CalculateHash(new MD5CryptoServiceProvider(), plain, encoder);
        }

        private static string CalculateHash(HashAlgorithm hashAlgorithm, string plain, IEncoder encoder)
        {
            // Text is hashed as UTF-8, so the same password gives the same hash on any platform.
            byte[] inputBytes = Encoding.UTF8.GetBytes(plain);
            byte[] hash;
            // The algorithm passed in is disposed here, so each call needs a fresh instance.
            using (hashAlgorithm)
                hash = hashAlgorithm.ComputeHash(inputBytes);
            return encoder.ToString(hash);
        }

        /// <summary>
        /// Tworzy sól  do zabezpieczenia haseł danej długości przy użyciu kryptograficznie
        /// Bezpiecznego generatora ciągu losowych liczb
        /// </summary>
        /// <param name="size">Rozmiar w bajtach generowanej soli</param>
        /// <param name="encoder">encoding used to encode output</param>
        /// <returns>Wygenerowana losowa sól</returns>
        public static string CreateSalt(int size, IEncoder encoder)
        {
            // size random bytes; the length of the returned text depends on the encoder. A size of
            // 0 gives the encoding of an empty array.
            byte[] buff = new byte[size];
            using (RNGCryptoServiceProvider rngCrypto = new RNGCryptoServiceProvider())
                rngCrypto.GetBytes(buff);
            return encoder.ToString(buff);
        }


    }
}
