/*
 * Writes one Reclaimed element: the name wrapped in a LocalisableString child of ReclaimedName,
 * then the size as ReclaimedSize text. The schema requires that size to be a decimal.
 */
using System.Xml;

namespace SharedCS.Report.XML {

    public class Reclaimed {
        public string Name;
        public string Size;

        public Reclaimed(string Name, string Size) {

            this.Name = Name;
            this.Size = Size;
        }

        public void ToXML(XmlWriter writer) {

            writer.WriteStartElement("Reclaimed");
                writer.WriteStartElement("ReclaimedName");
                    writer.WriteElementString("LocalisableString", Name);
                writer.WriteEndElement();
            writer.WriteElementString("ReclaimedSize", Size);
            writer.WriteEndElement();
        }
    }
}
