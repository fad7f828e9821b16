/*
 * Checks BaseConfiguration against each constructor source: the default configuration, a named exe
 * config file, an opened Configuration object and a StringDictionary. Each test passes either by
 * reading expected key/value pairs through the string indexer or by throwing the exception named
 * in its attributes, which can come from construction as well as from the read.
 */
using System;
using System.IO;
using System.Configuration;
using System.Collections.Specialized;

using MbUnit.Framework;

using Rentano.Utils.Configuration;

namespace Rentano.Utils.Configuration.Tests
{
	[TestFixture, Author("Tester One", "tester.one@mail.example"), 
	TestsOn(typeof(BaseConfiguration))]
	public class BaseConfigurationTestCase
	{
		[FixtureSetUp]
		public void FixtureSetUp()
		{
		}

		/// <summary>
		/// Passes only if creating the default instance or reading "key" throws
		/// ConfigurationErrorsException.
		/// </summary>
		[Test, ExpectedException(typeof(ConfigurationErrorsException))]
		public void DefaultConstuctorTest()
		{
			BaseConfiguration bc = new BaseConfiguration();

			string value = bc["key"];
		}

		[Test, ExpectedArgumentNullException]
		public void LoadTest()
		{
			BaseConfiguration bc = new BaseConfiguration();

			bc.Load(null);
		}

		/// <summary>
		/// Each Row runs the test once: null and empty file names must both raise
		/// ArgumentNullException, while the third row reads a real file.
		/// </summary>
		[Test]
		[Row(
			null,
			ExpectedException = typeof(ArgumentNullException)
			)]
		[Row(
			"BaseConfigurationTestCase.config"
			)]
		[Row(
			"", 
			ExpectedException = typeof(ArgumentNullException)
			)]
		public void ExeFileConstuctorTest(string file)
		{
			// A bare file name is resolved against the test assembly's directory, so the .config
			// file must sit beside it; null and empty pass through untouched.
			if (!string.IsNullOrEmpty(file))
				file = Path.Combine(Path.GetDirectoryName(base.GetType().Assembly.Location), file);

			BaseConfiguration bc = new BaseConfiguration(file, false);

			Assert.AreEqual(bc["key1"], "value1");
			Assert.AreEqual(bc["key2"], "value2");
		}

		[Test]
		public void ConfigurationConstructorTest()
		{
			BaseConfiguration bc =
				new BaseConfiguration(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None));

			Assert.AreEqual(bc["key"], "value");
			Assert.AreEqual(bc["key1"], "value1");
			Assert.AreEqual(bc["key2"], "value2");
		}

		[Test]
		public void DictionaryConstructorTest()
		{
			StringDictionary sd = new StringDictionary();
			sd.Add("key1", "value1");
			sd.Add("key2", "value2");

			BaseConfiguration bc = new BaseConfiguration(sd);

			Assert.AreEqual(bc["key1"], "value1");
			Assert.AreEqual(bc["key2"], "value2");
		}

		/// <summary>
		/// An empty value counts as invalid, so reading it must throw ConfigurationErrorsException.
		/// </summary>
		[Test, ExpectedException(typeof(ConfigurationErrorsException))]
		public void InvalidDictionaryConstructorTest()
		{
			StringDictionary sd = new StringDictionary();
			sd.Add("key", String.Empty);

			BaseConfiguration bc = new BaseConfiguration(sd);

			string value = bc["key"];
		}

		[Test]
		public void AreValuesUniqueTest()
		{
			StringDictionary sd = new StringDictionary();
			sd.Add("key1", "value1");
			sd.Add("key2", "value2");

			BaseConfiguration bc = new BaseConfiguration(sd);

			Assert.IsTrue(bc.AreValuesUnique());
			
			// value2 now sits under both key2 and key3, so a configuration built from the extended
			// dictionary must report non-unique values.
			sd.Add("key3", "value2");

			bc = new BaseConfiguration(sd);
			
			Assert.IsFalse(bc.AreValuesUnique());
		}

		[Test, ExpectedException(typeof(NullReferenceException))]
		public void WebConfigTest()
		{
			new BaseConfiguration("", true);
		}
	}
}
