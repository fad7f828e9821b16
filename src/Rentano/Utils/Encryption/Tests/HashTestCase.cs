using MbUnit.Framework;

namespace Rentano.Utils.Encryption.Tests
{
    [TestFixture]
    [Author("Adam Nowak", "adam.nowak@mail.example")]
    [TestsOn(typeof(PasswordChecker))]
    class HashTestCase
    {
        readonly HexEncoder HEncoder = new HexEncoder();
        readonly Base64Encoder BEncoder = new Base64Encoder();

        [Test]
        [Row("ad01bbb286dd285d06ce484d093bda39",
             "76bc+ccnGrlBlAQCLznwQ6maLQI=",
             "/Lt+zGcnGrlBlAQCLzkAABD63XI=")]
        [Row("1234567890",
             "O4J4aLifUB9IrE8DOluaJ/dPJZo=",
             "c5pQ+Kh4gLifUB9IrE1DOluaJ1dPJZo=")]
        [Row("!@#$ABCD!@#$ABCD!@#$ABCD!@#$qwer",
             "8sN0ldL3zxYga1gBCjPnIXY3xME=",
             "1TCSDNh37sN0ldL3zxYga1gBCjPnIQA2xME=")]
        [Row("ad01bbb286dd285d06ce484d093bda39&nbsp;",
             "rwkdhm6g1TJAKa0s/r1tM3k2XKk=",
             "ીXhm6gMTJAKa0s+PFtM3k2XSk9=")]
        [Row("ad01bbb286dd285d06ce484d093bda39*",
             "nzM1ZaxlNYjKQ+xKLXa9+IzEReE=",
             "5zMlZaxlOYjKQ+xKLHa9+YzEReE=")]
        public void CreatePasswordHashTest(string haslo, string saltBase64, string saltHex, string expectedBase64, string expectedHex)
        {
            Assert.AreEqual(expectedBase64, Hash.CreatePasswordHash(haslo, saltBase64, BEncoder));
            Assert.AreEqual(expectedHex, Hash.CreatePasswordHash(haslo, saltHex, HEncoder));
        }

        [Test]
        [Row("ad01bbb286dd285d06ce484d093bda39&nbsp;",
             "PuK79Eodu/YZ1PvpsKaG7A==",
             "3uK7QEodtPYz1DvpsKaG7A==")]
        [Row("ad01bbb286dd285d06ce484d093bda39",
             "BpEPttvlsLOIEZU6RpS7iA==",
             "kpEP+Nvlu3OIEZU6RpS7iA==")]
        [Row("1234567890",
             "iI10uts3pWcTJr+xMNvYVA==",
             "4H10qgs3pWcTJr+0MlvYVA==")]
        [Row("!@#$ABCD!@#$ABCD!@#$ABCD!@#$qwer",
             "Y/KtEHG4d1An8NcDSmtoOg==",
             "hxKjEyW4dmAn8NdHSmtoOg==")]
        [Row("",
             "1B2M2Y8AsgTpgAmY7PhCfg==",
             "1B2M2Y8AsgTpgAmY7PhCfg==")]
        public void MD5HashTest(string plain, string expectedBase64, string expectedHex)
        {
            Assert.AreEqual(expectedBase64, Hash.MD5Hash(plain, BEncoder));
            Assert.AreEqual(expectedHex, Hash.MD5Hash(plain, HEncoder));
        }

        [Test]
        [Row("ad01bbb286dd285d06ce484d093bda39&nbsp;",
             "iI10uts3pWcTJr+xMNvYVA==",
             "4H10qgs3pWcTJr+0MlvYVA==")]
        [Row("ad01bbb286dd285d06ce484d093bda39",
             "fzZU2cEkPDsNIruXAbpoCQ==",
             "fzZU2cEkPDsNIruXAbpoCQ==")]
        [Row("1234567890",
             "Xt8cVjoXBwWzlQn3lfelgQ==",
             "Xt8cVjoXBwWzlQn3lfelgQ==")]
        [Row("!@#$ABCD!@#$ABCD!@#$ABCD!@#$qwer",
             "D+m/FIwaRqhlm/z7fO6bWQ==",
             "D+m/FIwaRkhlm+z7fO6bWQ==")]
        [Row("ad01bbb286dd285d06ce484d093bda39*",
             "T1G2PhxPKT2lfDyVv6ZwDg==",
             "T1G2PhxPKT2lfDyVv6ZwDg==")]
        public void SHA1HashTest(string plain, string expectedBase64, string expectedHex)
        {
            Assert.AreEqual(expectedBase64, Hash.SHA1Hash(plain, BEncoder));
            Assert.AreEqual(expectedHex, Hash.SHA1Hash(plain, HEncoder));
        }
    }
}
