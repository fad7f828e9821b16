/*
 * Checks a resource helper that loads embedded resources, given either an Assembly object or an
 * assembly file path, as a stream, a string or a byte array. One test reads real text resources
 * through the overloads and compares their results with one another and with a fixed string. Every
 * other test passes null for the assembly or the resource name and passes only if
 * ArgumentNullException is thrown.
 */
using System;
using System.Reflection;
using System.Text;
using MbUnit.Framework;
using Rentano.Utils.Helpers;

namespace Rentano.Utils.Helpers.Tests
{
    [TestFixture]
    [Author("Jan Testowy", "jan.testowy@mail.example")]
    public class ResourceHelperTestCase
    {
        [Test]
        public void SimpleTest()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            // Resource names are built from the assembly's simple name followed by the dotted
            // folder path and file name of the embedded file.
            string resourceBaseName = asm.GetName().Name;

            Assert.IsNotNull(ResourceHelper.GetResourceStream(asm, resourceBaseName + ".Helpers.Tests.test.txt"));

            // A name without the ".txt" extension matches no resource, and each overload must
            // return null for it rather than throw.
            Assert.IsNull(ResourceHelper.GetResourceStream(asm, resourceBaseName + ".Helpers.Tests.test"));
            Assert.IsNull(ResourceHelper.GetResourceString(asm, resourceBaseName + ".Helpers.Tests.test"));
            Assert.IsNull(ResourceHelper.GetResourceBytes(asm, resourceBaseName + ".Helpers.Tests.test"));
            Assert.IsNull(ResourceHelper.GetResourceBytes(asm.Location, resourceBaseName + ".Helpers.Tests.test"));

            string resourceString = ResourceHelper.GetResourceString(asm, resourceBaseName + ".Helpers.Tests.test.txt");
            // Two differently stored resources must decode to the same text, and the path overload
            // must agree with the Assembly overload.
            string confusedResourceString = ResourceHelper.GetResourceString(asm, resourceBaseName + ".Helpers.Tests.confused.test.txt");
            string confusedResourceString_2 = ResourceHelper.GetResourceString(asm.Location, resourceBaseName + ".Helpers.Tests.confused.test.txt");
            Assert.AreEqual(resourceString, "to jest plik testowy");
            Assert.AreEqual(confusedResourceString, resourceString);
            Assert.AreEqual(confusedResourceString_2, confusedResourceString);

            Assert.IsFalse(String.IsNullOrEmpty(resourceString));
            // - 3 because UTF-8 is stored with preamble
            Assert.AreEqual(ResourceHelper.GetResourceBytes(asm, resourceBaseName + ".Helpers.Tests.test.txt").Length - 3, Encoding.UTF8.GetByteCount(resourceString));
            // The path overload must locate the same resource as the Assembly overload, so loading
            // by file location is exercised too.
            Assert.IsNotNull(ResourceHelper.GetResourceStream(asm.Location, resourceBaseName + ".Helpers.Tests.test.txt"));
        }

        [Test]
        [ExpectedArgumentNullException]
        public void GetResourceStreamErrorTest1()
        {
            // Casting null to string or to Assembly makes the compiler pick the path overload or
            // the Assembly overload, so each overload's null check is tested separately.
            ResourceHelper.GetResourceStream((string)null, "a");
        }

        [Test]
        [ExpectedArgumentNullException]
        public void GetResourceStreamErrorTest1a()
        {
            ResourceHelper.GetResourceStream((Assembly) null, "a");
        }

        [Test]
        [ExpectedArgumentNullException]
        public void GetResourceStreamErrorTest2()
        {
            // A null resource name must be rejected with ArgumentNullException even when the
            // assembly is valid.
            ResourceHelper.GetResourceStream(Assembly.GetExecutingAssembly(), null);
        }

        [Test]
        [ExpectedArgumentNullException]
        public void GetResourceStreamErrorTest2a()
        {
            ResourceHelper.GetResourceStream(Assembly.GetExecutingAssembly().Location, null);
        }

        [Test]
        [ExpectedArgumentNullException]
        public void GetResourceStreamErrorTest3()
        {
            ResourceHelper.GetResourceStream(Assembly.GetExecutingAssembly(), null);
        }

        [Test]
        [ExpectedArgumentNullException]
        public void GetResourceStringErrorTest1()
        {
            ResourceHelper.GetResourceString((string)null, "a");
        }

        [Test]
        [ExpectedArgumentNullException]
        public void GetResourceStringErrorTest1a()
        {
            ResourceHelper.GetResourceString((Assembly) null, "a");
        }

        [Test]
        [ExpectedArgumentNullException]
        public void GetResourceStringErrorTest2()
        {
            ResourceHelper.GetResourceString(Assembly.GetExecutingAssembly(), null);
        }

        [Test]
        [ExpectedArgumentNullException]
        public void GetResourceStringErrorTest2a()
        {
            ResourceHelper.GetResourceString(Assembly.GetExecutingAssembly().Location, null);
        }

        [Test]
        [ExpectedArgumentNullException]
        public void GetResourceBytesErrorTest1()
        {
            ResourceHelper.GetResourceBytes((string)null, "a");
        }

        [Test]
        [ExpectedArgumentNullException]
        public void GetResourceBytesErrorTest1a()
        {
            ResourceHelper.GetResourceBytes((Assembly)null, "a");
        }

        [Test]
        [ExpectedArgumentNullException]
        public void GetResourceBytesErrorTest2()
        {
            ResourceHelper.GetResourceBytes(Assembly.GetExecutingAssembly(), null);
        }


        [Test]
        [ExpectedArgumentNullException]
        public void GetResourceBytesErrorTest2a()
        {
            // The byte-array overload taking a path must reject a null name the same way as the
            // other overloads.
            ResourceHelper.GetResourceBytes(Assembly.GetExecutingAssembly().Location, null);
        }
    }
}
