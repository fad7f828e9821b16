/*
 * Round-trips a TestObject through an IObjectSerialization implementation, built with new T(),
 * both via a string and via a temporary file. It also checks that null or empty input yields null
 * and that null arguments throw ArgumentNullException. The TestsOn attributes name XmlString and
 * Base64String as the types covered.
 */
using Gallio.Framework;
using MbUnit.Framework;
using Assert = MbUnit.Framework.Assert;

namespace Rentano.Utils.Text.Tests
{
    [TestsOn(typeof(XmlString))]
    [Row(null)]
    [TestsOn(typeof(Base64String))]
    [Row(null)]
    [Author("Adam Kowal", "adam.kowal@mail.example")]
    public class ObjectSerializationTestCase<T>
        where T : IObjectSerialization, new()
    {
        [Test]
        public void ObjectAndStringTest()
        {
            T objectSerialization = new T();

            TestObject obj = new TestObject(666, "Devil");

            string str = objectSerialization.ObjectToString(obj);

            TestObject objAfter = objectSerialization.StringToObject<TestObject>(str);

            string strAfter = objectSerialization.ObjectToString(objAfter);

            // Serializing the restored object again must give the identical string, so the format
            // is stable across a round trip.
            Assert.AreEqual(str, strAfter);
            // "Devil666" proves that both Value and Count came back. An object built by the
            // default constructor would print "100" instead.
            Assert.AreEqual(objAfter.ToString(), "Devil666");
            Assert.AreEqual(obj.ToString(), objAfter.ToString());

            Assert.AreEqual(objectSerialization.StringToObject<TestObject>(null), null);
            Assert.AreEqual(objectSerialization.StringToObject<TestObject>(string.Empty), null);

            Assert.Throws<System.ArgumentNullException>(() => objectSerialization.ObjectToString(null));
        }

        public void ObjectAndFileTest()
        {
            T objectSerialization = new T();

            string fileName = System.IO.Path.GetTempFileName();

            // The finally block deletes the file from GetTempFileName even when serialization or
            // an assertion fails.
            try
            {

                TestObject obj = new TestObject(777, "Lucky");

                objectSerialization.ObjectToFile(fileName, obj);

                TestObject objAfter = objectSerialization.FileToObject<TestObject>(fileName);

                Assert.AreEqual(objAfter.ToString(), "Lucky777");
                Assert.AreEqual(obj.ToString(), objAfter.ToString());
            }
            finally
            {
                if (System.IO.File.Exists(fileName))
                    System.IO.File.Delete(fileName);
            }

            Assert.Throws<System.ArgumentNullException>(() => objectSerialization.ObjectToFile(null, null));
            Assert.Throws<System.ArgumentNullException>(() => objectSerialization.ObjectToFile(null, new object()));
            Assert.Throws<System.ArgumentNullException>(() => objectSerialization.FileToObject<object>(null));
        }

        [System.Serializable]
        public class TestObject
        {
            private string val;

            public string Value
            {
                get { return val; }
                set { val = value; }
            }

            public int Count;

            /// <summary>
            /// These defaults (empty Value, Count 100) differ from every value the tests use, so a
            /// member the serializer fails to restore shows up in the ToString comparisons.
            /// </summary>
            public TestObject()
            {
                val = string.Empty;
                Count = 100;
            }

            public TestObject(int count, string val)
            {
                Count = count;
                Value = val;
            }

            /// <summary>
            /// Value and Count are joined without a separator; for example "Lucky" and 777 give
            /// "Lucky777".
            /// </summary>
            public override string ToString()
            {
                return Value + Count;
            }
        }
    }
}
