/*
 * Writes one After element: the name wrapped in a LocalisableString child of AfterName, then the
 * size as AfterSize text. Both strings are written as given, and the schema requires AfterSize to
 * be a decimal.
 */
using System.Xml;

namespace SharedCS.Report.XML {

    public class After {
        public string Name;
        public string Size;

        public After(string Name, string Size) {

            this.Name = Name;
            this.Size = Size;
        }

        public void ToXML(XmlWriter writer) {

            writer.WriteStartElement("After");
                writer.WriteStartElement("AfterName");
                    writer.WriteElementString("LocalisableString", Name);
                writer.WriteEndElement();
            writer.WriteElementString("AfterSize", Size);
            writer.WriteEndElement();
        }
    }
}
