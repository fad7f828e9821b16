/*
 * MbUnit fixture that exercises IniFile through its static read and write helpers and through
 * instances bound to a test file in BaseConfiguration.BinPath. WriteAndReadTest deletes that file,
 * fills two sections, checks an overwrite, section order and the key=value listings, then deletes
 * the file again. The typed getter and setter tests and the indexer test reuse the same path. The
 * Read tests expect a FormatException from section Test2, which no test in this fixture writes.
 */
using System;
using System.IO;
using MbUnit.Framework;
using Rentano.Utils.Configuration;

namespace Rentano.Utils.Helpers.Tests
{
    [TestFixture]	
    public class IniFileTestCase
    {
        /// <summary>
        /// Shared by the tests that touch disk. Only WriteAndReadTest deletes the file, before and
        /// after its checks, so values set by the other tests can remain in it.
        /// </summary>
        private string _path = Path.Combine(BaseConfiguration.BinPath, "test_config.ini");

        #region Write
        [Test]
        public void ReadEmptyFileTest()
        {
            // Reading from a file, section and key that do not exist is expected to return an
            // empty string rather than throw.
            Assert.AreEqual(string.Empty, IniFile.IniReadValue("plik.ktorego.nie.ma", "sekcja.ktorej.nie.ma", "klucz.ktorego.nie.ma"));
        }

        [Test]
        public void WriteAndReadTest()
        {
            // Starting with no file makes the section count below zero. File.Delete does not throw
            // when the file is absent.
            File.Delete(_path);
            Assert.IsFalse(File.Exists(_path));

            const string sec1 = "Sekcja1";
            const string sec2 = "Sekcja2";
            const string key1 = "Klucz1";
            const string key2 = "Klucz2";

            const string v1 = "1";
            const string v2 = "2";
            const string v3 = "3"; 
            const string v4 = "4";

            // An instance over a file that does not exist is expected to report no sections.
            Assert.AreEqual(0, new IniFile(_path).SectionNames().Length);

            IniFile.IniWriteValue(_path, sec1, key1, v1);
            IniFile.IniWriteValue(_path, sec1, key2, v2);
            IniFile.IniWriteValue(_path, sec2, key1, v3);
            IniFile.IniWriteValue(_path, sec2, key2, v4);

            Assert.AreEqual(v1, IniFile.IniReadValue(_path, sec1, key1));
            Assert.AreEqual(v2, IniFile.IniReadValue(_path, sec1, key2));
            Assert.AreEqual(v3, IniFile.IniReadValue(_path, sec2, key1));
            Assert.AreEqual(v4, IniFile.IniReadValue(_path, sec2, key2));
            // Writing an existing key again must replace its value, so Sekcja1/Klucz1 goes from 1
            // to 4.
            IniFile.IniWriteValue(_path, sec1, key1, v4);
            Assert.AreEqual(v4, IniFile.IniReadValue(_path, sec1, key1));

            IniFile ini = new IniFile(_path);
            string[] sections = ini.SectionNames();
            // Sections are expected in the order they were first written: Sekcja1, then Sekcja2.
            Assert.AreEqual(2, sections.Length);
            Assert.AreEqual(sec1, sections[0]);
            Assert.AreEqual(sec2, sections[1]);

            // SectionContents returns raw key=value lines in write order. After the overwrite,
            // Sekcja1 yields Klucz1=4 and Klucz2=2.
            string[] values = ini.SectionContents(sec1);
            Assert.AreEqual(2, values.Length);
            Assert.AreEqual(string.Format("{0}={1}", key1, v4), values[0]);
            Assert.AreEqual(string.Format("{0}={1}", key2, v2), values[1]);

            values = ini.SectionContents(sec2);
            Assert.AreEqual(2, values.Length);
            Assert.AreEqual(string.Format("{0}={1}", key1, v3), values[0]);
            Assert.AreEqual(string.Format("{0}={1}", key2, v4), values[1]);

            // An unknown section gives an empty array, not null or an exception.
            Assert.AreEqual(0, ini.SectionContents("unknown").Length);

            File.Delete(_path);
            Assert.IsFalse(File.Exists(_path));
        }//WriteAndReadTest

        [Test]
        public void GetSetIntTest()
        {
            // All the typed round-trip tests use section Test3 and key int, so each one overwrites
            // the previous value. Only the round trip within a single test is checked.
            const string section = "Test3";
            const string key = "int";
            const int val = 1;
            IniFile target = new IniFile(_path);

            target.SetInteger(section, key, val);
            Assert.AreEqual(val, target.GetInteger(section, key));
        }//GetSetIntTest

        [Test]
        public void GetSetDoubleTest()
        {
            const string section = "Test3";
            const string key = "int";
            const double val = 1.0;
            IniFile target = new IniFile(_path);

            target.SetDouble(section, key, val);
            Assert.AreEqual(val, target.GetDouble(section, key));
        }//GetSetDoubleTest

        [Test]
        public void GetSetDateTimeTest()
        {
            const string section = "Test3";
            const string key = "int";
            DateTime val = new DateTime(2007, 12, 1, 5, 5, 5);
            IniFile target = new IniFile(_path);

            target.SetDateTime(section, key, val);
            Assert.AreEqual(val, target.GetDateTime(section, key));
        }//GetSetDateTimeTest

        [Test]
        public void GetSetStringTest()
        {
            const string section = "Test3";
            const string key = "int";
            const string val = "fff";
            IniFile target = new IniFile(_path);

            target.SetString(section, key, val);
            Assert.AreEqual(val, target.GetString(section, key));
        }//GetSetStringTest

        [Test]
        public void CommonSectionNameTest()
        {
            // This is the default name. Setting null restores it instead of storing null.
            const string expected = "Common";
            IniFile target = new IniFile(_path);
            Assert.AreEqual(expected, target.CommonSectionName);
            const string name = "inna";
            target.CommonSectionName = name;
            Assert.AreEqual(name, target.CommonSectionName);
            target.CommonSectionName = null;
            Assert.AreEqual(expected, target.CommonSectionName);
        }//CommonSectionNameTest

        [Test]
        public void IndexerTest()
        {
            const string key = "indexer";
            const string val = "aaa";

            IniFile target = new IniFile(_path);
            // The indexer reads and writes keys in the common section, as the GetString call on
            // CommonSectionName confirms.
            target[key] = val;
            Assert.AreEqual(target[key], val);
            Assert.AreEqual(target.GetString(target.CommonSectionName, key), val);
        }//IndexerTest

        [Test]
        [ExpectedArgumentNullException]
        public void ConstructorExceptionTest()
        {
            // An empty path is expected to raise ArgumentNullException.
            new IniFile(string.Empty);
        }

        [Test]
        [ExpectedArgumentException]
        public void ConstructorException2Test()
        {
            // The bare name "plik" is expected to be rejected with ArgumentException, unlike the
            // empty path above.
            new IniFile("plik");
        }
        #endregion

        #region Read
        [Test]
        [ExpectedException(typeof(FormatException))]
        public void GetIntExceptionTest()
        {
            // Section Test2 is never written here, so GetInteger is expected to throw
            // FormatException for whatever it reads.
            const string section = "Test2";
            const string key = "int";
            IniFile target = new IniFile(_path);

            target.GetInteger(section, key);
        }//GetIntExceptionTest

        [Test]
        [ExpectedException(typeof(FormatException))]
        public void GetDoubleExceptionTest()
        {
            // Same setup as GetIntExceptionTest, applied to doubles.
            const string section = "Test2";
            const string key = "int";
            IniFile target = new IniFile(_path);

            target.GetDouble(section, key);
        }//GetDoubleExceptionTest

        [Test]
        [ExpectedException(typeof(FormatException))]
        public void GetDateTimeExceptionTest()
        {
            // Same setup as GetIntExceptionTest, applied to dates.
            const string section = "Test2";
            const string key = "int";
            IniFile target = new IniFile(_path);

            target.GetDateTime(section, key);
        }//GetDateTimeExceptionTest
        #endregion
    }
}
