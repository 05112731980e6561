/*
 * Writes one Misc element: Status wrapped in a LocalisableString child, then
 * NumberOptimizableFiles and NXPVersion as plain text. The schema types the count as xs:integer,
 * so a string such as "12" validates and "12.0" does not.
 */
using System.Xml;

namespace SharedCS.Report.XML {

    public class Misc {
        private string Status;
        private string NumberOfOptimizableFiles;
        private string Version;

        public Misc(string Status, string NumberOfOptimizableFiles, string Version) {

            this.Status = Status;
            this.NumberOfOptimizableFiles = NumberOfOptimizableFiles;
            this.Version = Version;
        }

        public void ToXML(XmlWriter writer) {

            writer.WriteStartElement("Misc");
                writer.WriteStartElement("Status");
                    writer.WriteElementString("LocalisableString", Status);
                writer.WriteEndElement();
            writer.WriteElementString("NumberOptimizableFiles", NumberOfOptimizableFiles);
            writer.WriteElementString("NXPVersion", Version);
            writer.WriteEndElement();
        }
    }
}
