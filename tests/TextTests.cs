/*
 * Checks the text cleanup helpers, XML normalization, and two serializers used through one
 * interface. It also checks a UTF-8 encoding that writes no byte order mark and a Base64 stream in
 * both directions. Temporary files are deleted in finally blocks.
 */
using System;
using System.IO;
using System.Text;
using NORRADOR;
using Rentano.Utils.Text;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Public fields and [Serializable], the shape both serializers in the theory round-trip.
    /// </summary>
    [Serializable]
    public class Sample
    {
        public string Value;
        public int Count;
    }

    public class TextTests
    {
        [Fact]
        public void TextHelperCleansText()
        {
            // Clear trims, turns the tab and other whitespace runs into single spaces, and maps
            // the bullet and the typographic quotes to "-" and plain quotes.
            Assert.Equal("a b - \"x\"", TextHelper.Clear("  a\tb • „x”\n"));
            // Spaces are dropped and accented letters become their plain ASCII letters.
            Assert.Equal("Zazolcgesla", TextHelper.ToSafeFile("Zażółć gęślą"));
            // Both a lone \n and a lone \r become \r\n.
            Assert.Equal("a\r\nb\r\nc", TextHelper.UnixToDos("a\nb\rc"));
            // The consecutive breaks "\r\n\n" collapse into a single replacement.
            Assert.Equal("a|b", TextHelper.ReplaceLineBreaks("a\r\n\nb", "|"));
            Assert.Equal("a,b", TextHelper.RemoveMoreThanOne("a,,,b", ","));
            Assert.Null(TextHelper.Clear(null));
            Assert.Throws<ArgumentNullException>(() => TextHelper.ReplaceLineBreaks("", null));
            Assert.Throws<ArgumentNullException>(() => TextHelper.RemoveMoreThanOne("a", null));
        }

        [Fact]
        public void XmlStringNormalizesXml()
        {
            var xml = new XmlString();
            // The whole DOCTYPE, including its bracketed internal subset, is removed.
            Assert.Equal("<a/>", xml.RemoveDtd("<!DOCTYPE a SYSTEM \"a.dtd\" [<!ELEMENT a ANY>]><a/>"));
            // Normalization drops the DOCTYPE, adds a utf-8 declaration, switches single quotes to
            // double, collapses whitespace in text to single spaces and writes empty elements as
            // "<c />".
            Assert.Equal("<?xml version=\"1.0\" encoding=\"utf-8\"?><a b=\"1\"> x y <c /></a>",
                xml.NormalizeXml("<!DOCTYPE a><a b='1'>\n  x   y <c/>\n</a>"));
        }

        [Theory]
        [InlineData(typeof(XmlString))]
        [InlineData(typeof(Base64String))]
        public void ObjectRoundTrip(Type serializerType)
        {
            // Both serializer types are created through their parameterless constructors.
            var serializer = (IObjectSerialization)Activator.CreateInstance(serializerType);
            var obj = new Sample { Value = "Devil", Count = 666 };
            string text = serializer.ObjectToString(obj);
            Sample back = serializer.StringToObject<Sample>(text);
            Assert.Equal("Devil666", back.Value + back.Count);
            // Serializing the restored object gives identical text, so equal content produces
            // equal output.
            Assert.Equal(text, serializer.ObjectToString(back));
            // Empty text deserializes to null instead of throwing.
            Assert.Null(serializer.StringToObject<Sample>(""));
            Assert.Throws<ArgumentNullException>(() => serializer.ObjectToString(null));

            // GetTempFileName creates an empty file, which ObjectToFile then overwrites.
            string file = Path.GetTempFileName();
            try
            {
                serializer.ObjectToFile(file, obj);
                Assert.Equal(666, serializer.FileToObject<Sample>(file).Count);
            }
            finally
            {
                File.Delete(file);
            }
            Assert.Throws<ArgumentNullException>(() => serializer.ObjectToFile(null, obj));
            Assert.Throws<ArgumentNullException>(() => serializer.FileToObject<Sample>(null));
        }

        [Fact]
        public void EncodingWithoutPreambleWritesNoBom()
        {
            // With an empty preamble, StreamWriter writes no BOM, so the stream holds only the
            // UTF-8 bytes of "ż".
            Assert.Empty(UTF8EncodingWithoutPreamble.Instance.GetPreamble());
            var ms = new MemoryStream();
            using (var writer = new StreamWriter(ms, UTF8EncodingWithoutPreamble.Instance))
                writer.Write("ż");
            Assert.Equal(Encoding.UTF8.GetBytes("ż"), ms.ToArray());
        }

        [Fact]
        public void Base64StreamEncodesAndDecodes()
        {
            byte[] data = Encoding.ASCII.GetBytes("any carnal pleasure.");
            var ms = new MemoryStream();
            // false selects writing with no line breaks, so the output must match
            // Convert.ToBase64String.
            using (var stream = new Base64Stream(ms, false))
                stream.Write(data, 0, data.Length);
            Assert.Equal(Convert.ToBase64String(data), Encoding.ASCII.GetString(ms.ToArray()));

            ms = new MemoryStream();
            // With a line length of 10, output breaks with CRLF every 10 characters. The Flush
            // after 4 bytes, which is not a multiple of 3, must not pad mid-stream: the result is
            // one continuous encoding split into lines.
            using (var stream = new Base64Stream(ms, 10))
            {
                stream.Write(data, 0, 4);
                stream.Flush();
                stream.Write(data, 4, 16);
            }
            Assert.Equal("YW55IGNhcm\r\n5hbCBwbGVh\r\nc3VyZS4=", Encoding.ASCII.GetString(ms.ToArray()));

            // true selects reading; the CRLF breaks are skipped and one Read returns all 20
            // original bytes.
            var reader = new Base64Stream(new MemoryStream(ms.ToArray()), true);
            var buffer = new byte[64];
            int count = reader.Read(buffer, 0, buffer.Length);
            Assert.Equal(data, new ArraySegment<byte>(buffer, 0, count));
            // A reading stream refuses writes.
            Assert.Throws<InvalidOperationException>(() => reader.Write(buffer, 0, 1));
            // '$' is outside the Base64 alphabet, so the read fails with ArgumentException.
            Assert.Throws<ArgumentException>(() =>
                new Base64Stream(new MemoryStream(Encoding.ASCII.GetBytes("ab$d")), true).Read(buffer, 0, 3));
            // left to the GC, which must not touch the wrapped stream: it may be finalized too
            var inner = new MemoryStream();
            // Inside the lambda the wrapper becomes unreachable once the call returns, so the
            // forced collection below can finalize it.
            new Action(() => new Base64Stream(inner, false).WriteByte(1))();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.True(inner.CanWrite);
        }
    }
}
