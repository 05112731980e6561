/*
 * Streams an XML document from a reader to a writer one node at a time, letting a subclass rewrite
 * chosen nodes while everything else is copied. ProcessXml calls ProcessNode for each node the
 * reader lands on. A true result means the subclass has already written whatever that node should
 * become. A false result makes WriteShallowNode copy the node under the reader. ProcessNode may
 * advance the reader itself, so the loop resumes from wherever ProcessNode left it. Subclasses
 * keep state in fields between calls, so their output depends on the order in which nodes arrive.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace ReportViewer
{
    public abstract class XmlFilter
    {
        /// <summary>
        /// Return true when the node, and anything the reader was moved past, has been written or
        /// is meant to be dropped. False still copies the current node, even if something was
        /// written before it.
        /// </summary>
        protected abstract bool ProcessNode(XmlReader reader, XmlWriter writer);

        public void ProcessXml(TextReader reader, TextWriter writer)
        {
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
            // Document conformance requires a single well-formed document with one root element.
            xmlReaderSettings.ConformanceLevel = ConformanceLevel.Document;

            // to write the indentation
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Indent = true;

            using (XmlReader xr = XmlReader.Create(reader, xmlReaderSettings))
            {
                using (XmlWriter xw = XmlWriter.Create(writer, xmlWriterSettings))
                {
                    while (xr.Read())
                    {
                        // After a false return, the node copied is the reader's current position,
                        // which differs from the starting node if the subclass advanced the
                        // reader.
                        if (ProcessNode(xr, xw) == false)
                        {
                            WriteShallowNode(xr, xw);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Buffers the whole filtered output in memory and returns a reader over it, so the result
        /// can be fed to another filter's ProcessXml.
        /// </summary>
        public TextReader ProcessXml(TextReader reader)
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);

            ProcessXml(reader, sw);

            // sb is read only after the inner ProcessXml returns, by which point its using block
            // has disposed the XmlWriter and flushed all output into the builder.
            StringReader sr = new StringReader(sb.ToString());

            return sr;
        }

        private static void WriteShallowNode(XmlReader reader, XmlWriter writer)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // Node types without a case here produce no output.
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                    // Copies every attribute of the current element. The true argument also copies
                    // default attributes supplied by a DTD.
                    writer.WriteAttributes(reader, true);
                    // A non-empty element stays open here and is closed when its EndElement node
                    // arrives. An empty element is closed at once and written as a self-closing
                    // tag.
                    if (reader.IsEmptyElement)
                    {
                        writer.WriteEndElement();
                    }
                    break;
                case XmlNodeType.Text:
                    writer.WriteString(reader.Value);
                    break;
                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                    writer.WriteWhitespace(reader.Value);
                    break;
                case XmlNodeType.CDATA:
                    writer.WriteCData(reader.Value);
                    break;
                case XmlNodeType.EntityReference:
                    writer.WriteEntityRef(reader.Name);
                    break;
                // The declaration is written as a processing instruction named xml.
                case XmlNodeType.XmlDeclaration:
                case XmlNodeType.ProcessingInstruction:
                    writer.WriteProcessingInstruction(reader.Name, reader.Value);
                    break;
                case XmlNodeType.DocumentType:
                    writer.WriteDocType(reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM"), reader.Value);
                    break;
                case XmlNodeType.Comment:
                    writer.WriteComment(reader.Value);
                    break;
                case XmlNodeType.EndElement:
                    writer.WriteFullEndElement();
                    break;
            }
        }
    }
}
