/*
 * Writes one Before element: the name wrapped in a LocalisableString child of BeforeName, then the
 * size as BeforeSize text. Both strings are written as given, and the schema requires BeforeSize
 * to be a decimal.
 */
using System.Xml;

namespace SharedCS.Report.XML {

    public class Before {
        public string Name;
        public string Size;

        public Before(string Name, string Size) {

            this.Name = Name;
            this.Size = Size;
        }

        public void ToXML(XmlWriter writer) {

            writer.WriteStartElement("Before");
                writer.WriteStartElement("BeforeName");
                    writer.WriteElementString("LocalisableString", Name);
                writer.WriteEndElement();
            writer.WriteElementString("BeforeSize", Size);
            writer.WriteEndElement();
        }
    }
}
