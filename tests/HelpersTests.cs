/*
 * Tests helper classes through their public calls: conversion between bytes and long, the
 * ConvMatrix defaults, reading embedded resources, and BaseConfiguration built from a file, a
 * Configuration object or a StringDictionary. SystemHelperTests starts processes and relies on
 * /bin/sh and on PATH syntax that uses ':'.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;
using Rentano.Utils.Configuration;
using Rentano.Utils.Helpers;
using Xunit;

namespace Tests
{
    public class HelpersTests
    {
        [Fact]
        public void BitByteHelperConvertsBytes()
        {
            // 513 is 0x0201, so the first byte is expected to be the low one.
            Assert.Equal(513, BitByteHelper.ConvertByteArrayToLong(0x01, 0x02));
            Assert.Equal(-2, BitByteHelper.ConvertByteArrayToLong(BitByteHelper.ConvertLongToByteArray(-2)));
            Assert.Equal(new byte[] { 8, 9 }, BitByteHelper.GetSubArray(new byte[] { 7, 8, 9 }, 1, 2));
            // A start equal to the length is refused even for zero bytes, and so is a start plus
            // length that runs past the end; nine bytes are more than a long's eight.
            Assert.Throws<ArgumentOutOfRangeException>(() => BitByteHelper.GetSubArray(new byte[3], 3, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => BitByteHelper.GetSubArray(new byte[3], 1, 3));
            Assert.Throws<ArgumentOutOfRangeException>(() => BitByteHelper.ConvertByteArrayToLong(new byte[9]));
            int random = BitByteHelper.GetRandom();
            Assert.InRange(random, 0, 0x0fffffff);
        }

        [Fact]
        public void ConvMatrixSetAllKeepsFactorAndOffset()
        {
            var m = new Rentano.Utils.Graphics.ConvMatrix();
            // A new matrix is expected to have only the centre cell at 1, with a factor of 1.
            // SetAll is expected to fill all nine cells while Factor stays 1 and Offset stays 0.
            Assert.Equal(new[] { 0, 1, 1 }, new[] { m.TopLeft, m.Pixel, m.Factor });
            m.SetAll(2);
            Assert.Equal(new[] { 2, 2, 2, 2, 2, 2, 2, 2, 2, 1, 0 }, new[] { m.TopLeft, m.TopMid, m.TopRight, m.MidLeft,
                m.Pixel, m.MidRight, m.BottomLeft, m.BottomMid, m.BottomRight, m.Factor, m.Offset });
        }

        [Fact]
        public void ResourceHelperReadsPlainAndLzmaResources()
        {
            Assembly asm = typeof(HelpersTests).Assembly;
            string plain = ResourceHelper.GetResourceString(asm, "Tests.test.txt");
            Assert.Equal("to jest plik testowy", plain);
            // The packed resource, opened through the path of the assembly file, must decode to
            // the same text.
            Assert.Equal(plain, ResourceHelper.GetResourceString(asm.Location, "Tests.packed.txt"));
            // The text has 20 characters but the raw bytes number 23, so the bytes hold three more
            // than the string shows.
            Assert.Equal(23, ResourceHelper.GetResourceBytes(asm, "Tests.test.txt").Length);
            // A missing resource is expected to give null rather than an exception, from both the
            // Assembly overload and the path overload.
            Assert.Null(ResourceHelper.GetResourceStream(asm, "Tests.missing"));
            Assert.Null(ResourceHelper.GetResourceBytes(asm.Location, "Tests.missing"));
            Assert.Throws<ArgumentNullException>(() => ResourceHelper.GetResourceString((Assembly)null, "a"));
            Assert.Throws<ArgumentNullException>(() => ResourceHelper.GetResourceBytes(asm, ""));
        }

        [Fact]
        public void BaseConfigurationReadsSettings()
        {
            string file = Path.GetTempFileName();
            // key1 and key2 share value1, which is why AreValuesUnique is false. An empty value is
            // treated like a missing key and throws.
            File.WriteAllText(file, "<configuration><appSettings><add key='key1' value='value1'/>" +
                "<add key='key2' value='value1'/><add key='empty' value=''/></appSettings></configuration>");
            try
            {
                var fromFile = new BaseConfiguration(file, false);
                Assert.Equal("value1", fromFile["key1"]);
                Assert.False(fromFile.AreValuesUnique());
                Assert.Throws<ConfigurationErrorsException>(() => fromFile["empty"]);
                Assert.Throws<ConfigurationErrorsException>(() => fromFile["missing"]);

                var map = new ExeConfigurationFileMap { ExeConfigFilename = file };
                var fromObject = new BaseConfiguration(ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None));
                Assert.Equal("value1", fromObject["key2"]);
            }
            finally
            {
                File.Delete(file);
            }
            var dictionary = new StringDictionary { { "key1", "value1" }, { "key2", "value2" } };
            Assert.True(new BaseConfiguration(dictionary).AreValuesUnique());
            Assert.Throws<ArgumentNullException>(() => new BaseConfiguration("", false));
            Assert.Throws<ArgumentNullException>(() => new BaseConfiguration().Load(null));
        }
    }
}

namespace Tests
{
    using System.Threading;

    public class SystemHelperTests
    {
        [Fact]
        public void OpenUrlHandsUrlToBrowserStandIn()
        {
            // The program started for the URL is expected to write the URL and a newline into the
            // file named by RUNDLL32_LOG. That program is found through the stubs folder, which is
            // put first on PATH with ':' as the separator. Both variables stay set for the rest of
            // the process.
            string log = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("RUNDLL32_LOG", log);
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../../stubs")) + ":" + Environment.GetEnvironmentVariable("PATH"));
            SystemHelper.OpenUrlInDefaultBrowser("http://www.publisher.example/").WaitForExit();
            Assert.Equal("http://www.publisher.example/\n", File.ReadAllText(log));
            File.Delete(log);
        }

        [Fact]
        public void RunElevatedStartsProgramAndReportsEnd()
        {
            string file = Path.GetTempFileName();
            var ended = new ManualResetEvent(false);
            // With sh -c, the argument after the command string becomes $0, so the file should
            // receive ran and a newline. The handler sets the event when the process ends.
            SystemHelper.RunElevated("/bin/sh", (s, e) => ended.Set(), "-c", "'echo $0 > " + file + "'", "ran");
            Assert.True(ended.WaitOne(10000));
            Assert.Equal("ran\n", File.ReadAllText(file));
            File.Delete(file);
            Assert.Throws<ArgumentNullException>(() => SystemHelper.RunElevated("", null));
        }

        [Fact]
        public void TemplateDirAndSystemInfo()
        {
            // A null template gives the current directory, and a relative name is joined to it.
            // The test expects IsReallyVista to be false, a Standard flat style after the shield
            // is added, and administrator status only for root.
            Assert.Equal(Directory.GetCurrentDirectory(), SystemHelper.ExpandTemplateDir(null));
            Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "directory"), SystemHelper.ExpandTemplateDir("directory"));
            Assert.Equal("", SystemHelper.GetWebAppPath());
            Assert.False(new SystemInfoHelper().IsReallyVista());
            var button = new System.Windows.Forms.Button();
            SystemHelper.AddShieldToButton(button);
            Assert.Equal(System.Windows.Forms.FlatStyle.Standard, button.FlatStyle);
            Assert.Equal(Environment.UserName == "root", new SystemInfoHelper().IsCurrentUserAdministrator());
        }
    }
}
