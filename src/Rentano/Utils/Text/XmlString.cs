/*
 * XML helpers built on the framework's reader, writer and serializer. RemoveDtd cuts the first
 * DOCTYPE declaration out of a string. NormalizeXml calls it first, then copies the document node
 * by node from a reader to a writer that adds no formatting, dropping whitespace-only nodes and
 * rewriting text content. The remaining methods convert objects to and from XML with
 * XmlSerializer, reading and writing strings as UTF-8 and files through FileStream.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Rentano.Utils.Text
{
    /// <summary>
    /// Klasa zawiera rozszerzenia do standardowych funkcji do obslugi XMLa w .NET Framework
    /// </summary>
    public class XmlString : IObjectSerialization
    {
        /// <summary>
        /// Usuwa DTD w XML
        /// </summary>
        /// <param name="xml">plik xml</param>
        /// <returns>xml bez tagu DTD</returns>
        public string RemoveDtd(string xml)
        {
            // Null and empty input are returned unchanged.
            if (string.IsNullOrEmpty(xml))
                return xml;

            // Only the first "<!DOCTYPE" is found, matched with the case as written.
            int DtdStartIndex = xml.IndexOf(@"<!DOCTYPE");

            if (DtdStartIndex != -1)
            {
                // The declaration ends at the first '>' after it; for "<!DOCTYPE a b> <a/>" start
                // is 0 and end is 13, so Remove(0, 14) leaves " <a/>".
                int DtdEndIndex = xml.IndexOf('>', DtdStartIndex);
                int SubsetStartIndex = xml.IndexOf('[', DtdStartIndex);
                // the declarations of an internal subset [...] hold '>' of their own
                if (SubsetStartIndex != -1 && SubsetStartIndex < DtdEndIndex)
                    DtdEndIndex = xml.IndexOf('>', xml.IndexOf(']', SubsetStartIndex));
                // The +1 makes the removal include the closing '>' itself.
                xml = xml.Remove(DtdStartIndex, (DtdEndIndex - DtdStartIndex) + 1);
            }

            return xml;
        }

        /// <summary>
        /// Normalizuje XML, usuwa wszystkie niepotrzebe spacje, czyści DTD, porządkuje
        /// </summary>
        public string NormalizeXml(string xml)
        {
            //Usuwa DTD, poniewaz wywolanie metody doprowadzi do bledow w przetwarzaniu
            xml = RemoveDtd(xml);

            // Declared outside the try block so the finally block can close whatever was opened.
            XmlTextReader r = null;
            XmlTextWriter w = null;
            MemoryStream ms = null;

            try
            {
                // The capacity of twice the string length is only a starting size; the stream
                // grows as needed.
                ms = new MemoryStream(xml.Length * 2);

                // The bytes collected here are decoded with Encoding.UTF8 at the end, and
                // GetString keeps a byte order mark as a character, so the writer must not emit
                // one.
                StreamWriter sw = new StreamWriter(ms, UTF8EncodingWithoutPreamble.Instance);
                w = new XmlTextWriter(sw);
                // Formatting.None makes the writer add no indentation or newlines of its own.
                w.Formatting = Formatting.None;

                r = new XmlTextReader(new StringReader(xml));
                // With no resolver the reader fetches no external entities or DTDs.
                r.XmlResolver = null;
                // WhitespaceHandling.None makes the reader skip whitespace-only nodes between
                // tags, so "<a> <b/></a>" comes out as "<a><b /></a>".
                r.WhitespaceHandling = WhitespaceHandling.None;
                // The writer emits its own XML declaration, and the source's declaration is
                // ignored below so it is not written twice.
                w.WriteStartDocument();

                while (r.Read())
                {
                    switch (r.NodeType)
                    {
                        case XmlNodeType.Element:
                            w.WriteStartElement(r.Name);

                            // Must be read before moving to the attributes, because once the
                            // reader sits on an attribute node IsEmptyElement is false.
                            bool wasEmpty = r.IsEmptyElement;

                            if (r.HasAttributes)
                            {
                                while (r.MoveToNextAttribute())
                                {
                                    w.WriteAttributeString(r.Name, r.Value);
                                }
                            }

                            // A self-closing element produces no EndElement node, so it is closed
                            // here; every other element is closed in the EndElement case.
                            if (wasEmpty)
                                w.WriteEndElement();
                            break;
                        case XmlNodeType.Text:
                            string text = r.Value;
                            // Line breaks in text become spaces first, so that the next step can
                            // collapse them together with the spaces around them.
                            text = TextHelper.ReplaceLineBreaks(text, " ");
                            text = TextHelper.RemoveMoreThanOne(text, " ");
                            w.WriteString(text);
                            break;
                        case XmlNodeType.CDATA:
                            w.WriteCData(r.Value);
                            break;

                        case XmlNodeType.ProcessingInstruction:
                            w.WriteProcessingInstruction(r.Name, r.Value);
                            break;
                        case XmlNodeType.Comment:
                            w.WriteComment(r.Value);
                            break;
                        case XmlNodeType.EntityReference:
                            // Entity references are written back by name rather than expanded.
                            w.WriteEntityRef(r.Name);
                            break;
                        case XmlNodeType.EndElement:
                            w.WriteEndElement();
                            break;
                        case XmlNodeType.EndEntity:
                            break;
                        case XmlNodeType.XmlDeclaration:
                            break;
                    }
                }
                // Closes any elements still open and ends the document on the writer.
                w.WriteEndDocument();

            }
            finally
            {
                // Closing the writer also flushes and closes the StreamWriter and the MemoryStream
                // beneath it.
                if (w != null) w.Close();
                if (r != null) r.Close();
            }

            // MemoryStream.ToArray still works after the stream is closed, so the buffered output
            // can be read here.
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        /// <summary>
        /// Konwertuje obiekt na ciąg znaków w formacie XML
        /// </summary>
        /// <param name="obj">Obiekt do konwersji</param>
        /// <returns>Ciąg znaków</returns>
        public string ObjectToString(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            string s = string.Empty;

            // The serializer is built for the object's runtime type, so a derived object is
            // written with its own members.
            XmlSerializer xs = new XmlSerializer(obj.GetType());
            using (MemoryStream ms = new MemoryStream())
            {
                xs.Serialize(ms, obj);

                s = Encoding.UTF8.GetString(ms.ToArray());
            }



            return s;
        }

        /// <summary>
        /// Konwertuje XML na obiekt
        /// </summary>
        public T StringToObject<T>(string xml)
            where T : class
        {
            // Null or empty input gives null, since T is limited to classes.
            if (String.IsNullOrEmpty(xml))
                return default(T);

            T obj = default(T);
            XmlSerializer xs = new XmlSerializer(typeof (T));

            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                // The as cast yields null when the deserialized object is not a T.
                obj = (xs.Deserialize(ms) as T);
            }

            return obj;
        }

        /// <summary>
        /// Deserializuje obiekt z pliku XML
        /// </summary>
        public T FileToObject<T>(string fileName)
            where T : class 
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");

            T obj = default(T);

            XmlSerializer xs = new XmlSerializer(typeof (T));

            // FileMode.Open throws if the file does not exist.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                obj = (xs.Deserialize(fs) as T);
            }

            return obj;

        }

        /// <summary>
        /// Serializuje obiekt do pliku XML
        /// </summary>
        public void ObjectToFile(string fileName, object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");

            XmlSerializer xs = new XmlSerializer(obj.GetType());

            // FileMode.Create overwrites an existing file or creates a new one.
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                xs.Serialize(fs, obj);
            }
            
        }

    }

}
