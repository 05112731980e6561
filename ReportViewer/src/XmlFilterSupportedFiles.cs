/*
 * Adds a SupportedFiles element holding before, after and reclaimed sizes to a document that
 * carries an inline XML Schema, and adds a matching SupportedFiles definition to that schema ahead
 * of the OptimizableBreakDown definition. The before size is taken from the DataOverviewSize that
 * follows a DataOverviewDataTypeName whose key is DataOverviewSupportedFiles. The reclaimed size
 * comes from the first ReclaimedSize after a Reclaimed start tag, and the after size is the
 * difference between the two. The data element is written once, just before the first
 * OptimizableBreakDown element, so both sizes must appear earlier in the document or the fields
 * keep their previous values, zero at first.
 */
using System;
using System.Globalization;
using System.Xml;

namespace ReportViewer
{
    public class XmlFilterSupportedFiles : XmlFilter
    {
        /// <summary>
        /// The type values written below are literal strings with an xs prefix, which relies on the
        /// document binding that prefix to this namespace.
        /// </summary>
        private const string XMLSCHEMA = "http://www.w3.org/2001/XMLSchema";
        private decimal _supportedBefore = 0;
        private decimal _supportedAfter = 0;
        private decimal _supportedReclaimed = 0;
        /// <summary>
        /// Set when a DataOverviewDataTypeName key is DataOverviewSupportedFiles, so the next
        /// DataOverviewSize supplies the before size.
        /// </summary>
        private bool _readingDataOverviewSupportedFiles = false;
        /// <summary>
        /// Set at a Reclaimed start tag so that only a ReclaimedSize after it is captured.
        /// </summary>
        private bool _readingReclaimed = false;
        /// <summary>
        /// Ensures SupportedFiles is written before the first OptimizableBreakDown only.
        /// </summary>
        private bool _writtenXml = false;

        /// <summary>
        /// Every test uses IsStartElement, which first calls MoveToContent. On whitespace, comment
        /// or processing-instruction nodes the reader therefore moves on to the next content node
        /// before any branch runs. Those nodes are not copied, and the node that gets handled is
        /// the one found after them.
        /// </summary>
        protected override bool ProcessNode(XmlReader reader, XmlWriter writer)
        {
            // 3 overrides to add the SupportedFiles node

            // 1 ) overide the schema 
            if (reader.IsStartElement("element", XMLSCHEMA) && reader.GetAttribute("name") == "OptimizableBreakDown")
            {
                // write our schema
                WriteSupportedFilesSchemaElement(writer);
                // False keeps the original OptimizableBreakDown definition, which is copied after
                // the inserted SupportedFiles definition.
                return false;
            }
            else if (reader.IsStartElement("DataOverviewDataTypeName"))
            {
                // 2) Capture the before size for 'Supported Capacity'
                writer.WriteStartElement("DataOverviewDataTypeName");
                // Assumes LocalisableString is a child. The element is rewritten by hand so its
                // text can be inspected on the way through.
                reader.ReadToDescendant("LocalisableString");
                writer.WriteStartElement("LocalisableString");

                // Compared as the raw key, so this match depends on the LocalisableString text
                // still being the key and not a replaced value.
                string t = reader.ReadString();
                writer.WriteString(t);

                writer.WriteEndElement();
                // end LocalisableString

                // DataOverviewSupportedFiles is the key we need to know we're now reading <DataOverviewSize>  
                if (t == "DataOverviewSupportedFiles")
                {
                    _readingDataOverviewSupportedFiles = true;
                }
                // The reader now sits on </LocalisableString>, which is already written, so
                // returning true skips it. The parent's own end tag is copied later and closes the
                // DataOverviewDataTypeName opened above.
                return true;
            }
            else if (reader.IsStartElement("DataOverviewSize") && _readingDataOverviewSupportedFiles)
            {
                writer.WriteStartElement("DataOverviewSize");
                string s = reader.ReadString();
                writer.WriteString(s);
                _supportedBefore = decimal.Parse(s, CultureInfo.InvariantCulture);
                writer.WriteEndElement();

                _readingDataOverviewSupportedFiles = false;

                // The reader is on </DataOverviewSize>, which was written above, so true keeps it
                // from being copied again.
                return true;
            }
            // 3) Capture After size and write calculated values
            else if (reader.IsStartElement("Reclaimed"))
            {
                _readingReclaimed = true;
                return false;
            }
            else if (reader.IsStartElement("ReclaimedSize") && _readingReclaimed)
            {
                writer.WriteStartElement("ReclaimedSize");
                string s = reader.ReadString();
                writer.WriteString(s);
                // For example, a before size of 500 and a reclaimed size of 120 give an after size
                // of 380.
                _supportedReclaimed = decimal.Parse(s, CultureInfo.InvariantCulture);

                // calc new values as we know them
                _supportedAfter = _supportedBefore - _supportedReclaimed;
                writer.WriteEndElement();

                _readingReclaimed = false;

                return true;
            }
            else if (reader.IsStartElement("OptimizableBreakDown") && !_writtenXml)
            {
                // write our xml
                WriteSupportedFilesXmlElement(writer);
                _writtenXml = true;
                // False then copies the OptimizableBreakDown element itself after SupportedFiles.
                return false;
            }

            // for all non matching user node, do the defaulted writing
            return false;
        }

        /// <summary>
        /// Writes an xs:element named SupportedFiles whose sequence holds three decimal children,
        /// matching the data written by WriteSupportedFilesXmlElement.
        /// </summary>
        private void WriteSupportedFilesSchemaElement(XmlWriter writer)
        {
            writer.WriteStartElement("element", XMLSCHEMA);
            writer.WriteAttributeString("name", "SupportedFiles");
            writer.WriteStartElement("complexType", XMLSCHEMA);
            writer.WriteStartElement("sequence", XMLSCHEMA);

            WriteXmlSchemaElement(writer, "BeforeSize", "xs:decimal");
            WriteXmlSchemaElement(writer, "AfterSize", "xs:decimal");
            WriteXmlSchemaElement(writer, "ReclaimedSize", "xs:decimal");

            // Closes sequence, complexType and element, innermost first.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        private void WriteXmlSchemaElement(XmlWriter writer, String name, String type)
        {
            writer.WriteStartElement("element", XMLSCHEMA);
            writer.WriteAttributeString("name", name);
            writer.WriteAttributeString("type", type);
            writer.WriteEndElement();
        }

        private void WriteSupportedFilesXmlElement(XmlWriter writer)
        {
            writer.WriteStartElement("SupportedFiles");
            // Invariant culture keeps the decimal separator a dot whatever the machine's locale.
            WriteXmlElementWithContent(writer, "BeforeSize", _supportedBefore.ToString(CultureInfo.InvariantCulture));
            WriteXmlElementWithContent(writer, "AfterSize", _supportedAfter.ToString(CultureInfo.InvariantCulture));
            WriteXmlElementWithContent(writer, "ReclaimedSize", _supportedReclaimed.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        private void WriteXmlElementWithContent(XmlWriter writer, String name, String value)
        {
            writer.WriteStartElement(name);
            writer.WriteString(value);
            writer.WriteEndElement();
        }
    }
}
