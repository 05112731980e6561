/*
 * Writes one DataOverview element: the type wrapped in a LocalisableString child of
 * DataOverviewDataTypeName, then the size as plain text. The schema lets this element repeat and
 * requires DataOverviewSize to be a decimal.
 */
using System.Xml;

namespace SharedCS.Report.XML {

    public class DataOverview {
        public string Type;
        public string Size;

        public DataOverview(string Type, string Size) {

            this.Type = Type;
            this.Size = Size;
        }

        public void ToXML(XmlWriter writer) {

            writer.WriteStartElement("DataOverview");
                writer.WriteStartElement("DataOverviewDataTypeName");
                    writer.WriteElementString("LocalisableString", Type);
                writer.WriteEndElement();
            writer.WriteElementString("DataOverviewSize", Size);
            writer.WriteEndElement();
        }
    }
}
