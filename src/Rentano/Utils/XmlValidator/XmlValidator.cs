/*
 * Strips from an HTML or XML fragment the elements and attributes that the XmlTag list does not
 * allow, and keeps the content of each element it drops. Check hides entity ampersands behind
 * EntityMark, streams the text through an XmlReader into an XmlWriter via Copy and WriteElement,
 * and then restores the ampersands in OutputText. Each finding goes through Report into two lists
 * kept in step. If the reader throws, a single invalid-XML message replaces those findings and
 * OutputText is the unchanged input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Rentano.Utils.XmlValidator
{
    /// <summary>
    /// Sprawdza fragment HTML względem dozwolonych tagów i atrybutów i usuwa to, co niedozwolone
    /// </summary>
    public class XmlValidator
    {
        /// <summary>
        /// Stands for the ampersand of each entity or character reference, such as &amp;nbsp;, while
        /// the XML reader reads the text, so that every one comes out as it was written.
        /// </summary>
        private const char EntityMark = '\uE000';

        private readonly string _inputText;
        private readonly IList<XmlTag> _tags;
        private readonly IErrorMessages _errorMessages;
        /// <summary>
        /// Only Report fills this list, in step with _rawMessages, so entry i of each list is the
        /// same finding.
        /// </summary>
        private readonly List<string> _messages = new List<string>();
        private readonly List<string> _rawMessages = new List<string>();
        private string _outputText;

        public XmlValidator(string inputText, IList<XmlTag> tags, IErrorMessages errorMessages)
        {
            // An empty string is refused with the same exception; tags and errorMessages are
            // stored as given.
            if (string.IsNullOrEmpty(inputText))
                throw new ArgumentNullException("inputText");
            _inputText = inputText;
            _tags = tags;
            _errorMessages = errorMessages;
        }

        public string InputText
        {
            get { return _inputText; }
        }

        /// <summary>
        /// Oczyszczony tekst; po błędzie XML równy tekstowi wejściowemu
        /// </summary>
        public string OutputText
        {
            get { return _outputText; }
        }

        /// <summary>
        /// Czy nic nie trzeba było zgłosić
        /// </summary>
        public bool ValidXml
        {
            // This is true before the first Check as well, because the list starts empty.
            get { return _messages.Count == 0; }
        }

        /// <summary>
        /// Komunikaty z nazwą taga lub atrybutu, których dotyczą
        /// </summary>
        public IList<string> Messages
        {
            get { return _messages; }
        }

        /// <summary>
        /// Same teksty komunikatów, w tej samej kolejności co <see cref="Messages"/>
        /// </summary>
        public string[] RawMessages
        {
            get { return _rawMessages.ToArray(); }
        }

        public void Check()
        {
            // Clearing here keeps a second Check from adding to the messages of the first.
            _messages.Clear();
            _rawMessages.Clear();
            // An ampersand followed by an optional #, word characters and ';', as in &nbsp; or
            // &#160;, becomes EntityMark, so the reader sees text instead of entities it cannot
            // resolve. A bare ampersand, as in 'a & b', is left as it is and makes the reader
            // throw.
            string marked = Regex.Replace(_inputText, @"&(?=#?\w+;)", EntityMark.ToString());
            StringBuilder output = new StringBuilder();
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.ConformanceLevel = ConformanceLevel.Fragment;
            writerSettings.OmitXmlDeclaration = true;
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.ConformanceLevel = ConformanceLevel.Fragment;
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(marked), readerSettings))
                using (XmlWriter writer = XmlWriter.Create(output, writerSettings))
                {
                    // Copy runs inside both using blocks so that disposing the writer flushes it
                    // into output before output is read.
                    Copy(reader, writer);
                }
                _outputText = output.ToString().Replace(EntityMark, '&');
            }
            catch (XmlException ex)
            {
                // Findings made before the reader failed are dropped, and the reader's own message
                // becomes the subject of the one message that remains.
                _messages.Clear();
                _rawMessages.Clear();
                Report(_errorMessages.InvalidXmlError, ex.Message);
                _outputText = _inputText;
            }
        }

        /// <summary>
        /// Copies the allowed tags with their allowed attributes; a tag that is not allowed is left
        /// out with its end tag, and its content is kept.
        /// </summary>
        private void Copy(XmlReader reader, XmlWriter writer)
        {
            // Holds one entry for each open non-empty element, true when its start tag was
            // written. For <b><x>t</x></b> with only b allowed, true and then false are pushed and
            // t is written; popping false writes nothing, and popping true writes </b>, which
            // gives <b>t</b>.
            Stack<bool> written = new Stack<bool>();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        XmlTag tag = FindTag(reader.Name);
                        bool empty = reader.IsEmptyElement;
                        if (tag == null)
                            Report(_errorMessages.XmlOmittedDisallowedTag, reader.Name);
                        else
                            WriteElement(reader, writer, tag);
                        // A self-closing element such as <br/> has no EndElement node, so it is
                        // closed here and nothing is pushed.
                        if (empty)
                        {
                            if (tag != null)
                                writer.WriteEndElement();
                        }
                        else
                        {
                            written.Push(tag != null);
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (written.Pop())
                            writer.WriteFullEndElement();
                        break;
                    // Node types not listed here, such as processing instructions, are dropped
                    // without a message.
                    case XmlNodeType.Text:
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        writer.WriteString(reader.Value);
                        break;
                    case XmlNodeType.CDATA:
                        writer.WriteCData(reader.Value);
                        break;
                    case XmlNodeType.Comment:
                        writer.WriteComment(reader.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Copies each attribute that appears, ignoring case, in the allowed list or the required
        /// list, and reports every other attribute. A missing required attribute is only reported,
        /// as the XmlTag's name plus the attribute's name, and the element is still written.
        /// </summary>
        private void WriteElement(XmlReader reader, XmlWriter writer, XmlTag tag)
        {
            writer.WriteStartElement(reader.Name);
            List<string> found = new List<string>();
            while (reader.MoveToNextAttribute())
            {
                if (Contains(tag.AllowedAttributes, reader.Name) || Contains(tag.RequiredAttributes, reader.Name))
                {
                    writer.WriteAttributeString(reader.Name, reader.Value);
                    found.Add(reader.Name);
                }
                else
                {
                    Report(_errorMessages.XmlOmittedDisallowedAttribute, reader.Name);
                }
            }
            // Moves the reader back from its last attribute onto the element before Copy reads on.
            reader.MoveToElement();
            foreach (string required in tag.RequiredAttributes)
            {
                if (!Contains(found, required))
                    Report(_errorMessages.XmlRequierdAttributeNotFound, tag.Name + " " + required);
            }
        }

        /// <summary>
        /// Returns the first entry whose name matches, ignoring case; null means the tag is not
        /// allowed.
        /// </summary>
        private XmlTag FindTag(string name)
        {
            foreach (XmlTag tag in _tags)
            {
                if (string.Equals(tag.Name, name, StringComparison.OrdinalIgnoreCase))
                    return tag;
            }
            return null;
        }

        private static bool Contains(IEnumerable<string> names, string name)
        {
            foreach (string item in names)
            {
                if (string.Equals(item, name, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A message M about script is stored as M in RawMessages and as 'M (script)' in Messages.
        /// </summary>
        private void Report(string message, string subject)
        {
            _rawMessages.Add(message);
            _messages.Add(string.Format("{0} ({1})", message, subject));
        }
    }
}
