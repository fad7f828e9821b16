/*
 * Checks the Hash helpers against fixed expected outputs, taking the inputs for each run from one
 * Row attribute. Every case goes through both a Base64Encoder and a HexEncoder, so each row checks
 * the same input under both output encodings.
 */
using MbUnit.Framework;

namespace Rentano.Utils.Encryption.Tests
{
    [TestFixture]
    [Author("Adam Nowak", "adam.nowak@mail.example")]
    [TestsOn(typeof(PasswordChecker))]
    class HashTestCase
    {
        /// <summary>
        /// One instance of each encoder is shared by every row and every test.
        /// </summary>
        readonly HexEncoder HEncoder = new HexEncoder();
        readonly Base64Encoder BEncoder = new Base64Encoder();

        /// <summary>
        /// Each row gives the password, a salt string for the Base64 encoder and another for the
        /// hex encoder, and the expected hash in each encoding. The salt string passed to
        /// CreatePasswordHash is always the one written for the encoder passed with it.
        /// </summary>
        [Test]
        [Row("ad01bbb286dd285d06ce484d093bda39", "c2FsdA==", "73616c74",
             "0sjG5DiUY0D5ODGz7Qu/Ha9+ZOE=",
             "1d75c63534c1340b285e8ccd050a9a644ddb421f")]
        [Row("1234567890", "c2FsdA==", "73616c74",
             "tgpWTZAhiKkOEQzbciZdyEGYVfY=",
             "eb396912dba347a85b3ca5ca275ecf4d0626f583")]
        [Row("!@#$ABCD!@#$ABCD!@#$ABCD!@#$qwer", "c2FsdA==", "73616c74",
             "f01QA/i8/0lKj3l0aB8YAdSaNYM=",
             "3df47eee6953aac7bc2db2161289a94986ce900f")]
        [Row("ad01bbb286dd285d06ce484d093bda39&nbsp;", "c2FsdA==", "73616c74",
             "zpWg1gbxctujp6VsKhRDLWbbW80=",
             "95b0922f617c78aa5ec5039194f31f40f9441bd5")]
        [Row("ad01bbb286dd285d06ce484d093bda39*", "c2FsdA==", "73616c74",
             "Ym/PyiSiJSCSofwOH7Z2xAZkZS0=",
             "44ffd0c932e987febb91610a47d038c135a5b8e9")]
        public void CreatePasswordHashTest(string haslo, string saltBase64, string saltHex, string expectedBase64, string expectedHex)
        {
            Assert.AreEqual(expectedBase64, Hash.CreatePasswordHash(haslo, saltBase64, BEncoder));
            Assert.AreEqual(expectedHex, Hash.CreatePasswordHash(haslo, saltHex, HEncoder));
        }

        /// <summary>
        /// The rows include input with an HTML entity, input with a trailing asterisk and an empty
        /// string, so such characters are checked as plain text to hash.
        /// </summary>
        [Test]
        [Row("ad01bbb286dd285d06ce484d093bda39&nbsp;",
             "1VXLy+bTDqHDEqirDQzGlw==",
             "d555cbcbe6d30ea1c312a8ab0d0cc697")]
        [Row("ad01bbb286dd285d06ce484d093bda39",
             "p+Kb+bsWvlsc2GY3euonkA==",
             "a7e29bf9bb16be5b1cd866377aea2790")]
        [Row("1234567890",
             "6Afx/PgtEy+bsBjKZzihnw==",
             "e807f1fcf82d132f9bb018ca6738a19f")]
        [Row("!@#$ABCD!@#$ABCD!@#$ABCD!@#$qwer",
             "nEOOWAHtd5FeEGexAfwWLA==",
             "9c438e5801ed77915e1067b101fc162c")]
        [Row("",
             "1B2M2Y8AsgTpgAmY7PhCfg==",
             "d41d8cd98f00b204e9800998ecf8427e")]
        public void MD5HashTest(string plain, string expectedBase64, string expectedHex)
        {
            Assert.AreEqual(expectedBase64, Hash.MD5Hash(plain, BEncoder));
            Assert.AreEqual(expectedHex, Hash.MD5Hash(plain, HEncoder));
        }

        /// <summary>
        /// Uses the same kinds of input as the MD5 rows. The expected hex values here are forty
        /// digits, twenty bytes, against thirty-two digits, sixteen bytes, for MD5.
        /// </summary>
        [Test]
        [Row("ad01bbb286dd285d06ce484d093bda39&nbsp;",
             "BXm5nw2amQflIorCWQZ/ZzqQsvU=",
             "0579b99f0d9a9907e5228ac259067f673a90b2f5")]
        [Row("ad01bbb286dd285d06ce484d093bda39",
             "TS739KyugFjUrMkPlO8Y7is0cb8=",
             "4d2ef7f4acae8058d4acc90f94ef18ee2b3471bf")]
        [Row("1234567890",
             "AbMHrLpPVPVar8M7sGu79sqAPpo=",
             "01b307acba4f54f55aafc33bb06bbbf6ca803e9a")]
        [Row("!@#$ABCD!@#$ABCD!@#$ABCD!@#$qwer",
             "bRwxSj/vSQaXFY0ORjF+UDgj5DE=",
             "6d1c314a3fef490697158d0e46317e503823e431")]
        [Row("ad01bbb286dd285d06ce484d093bda39*",
             "0cGQZQdUCw2h9+GvNUJQkBohlFU=",
             "d1c1906507540b0da1f7e1af354250901a219455")]
        public void SHA1HashTest(string plain, string expectedBase64, string expectedHex)
        {
            Assert.AreEqual(expectedBase64, Hash.SHA1Hash(plain, BEncoder));
            Assert.AreEqual(expectedHex, Hash.SHA1Hash(plain, HEncoder));
        }
    }
}
