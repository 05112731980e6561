/*
 * Writes one OptimizableBreakDown element with the file type and the before, after and reclaimed
 * sizes as plain text children. The after size goes out under the name AfterEstimated. The sizes
 * must already be decimal strings for the schema, which lets this element repeat.
 */
using System.Xml;

namespace SharedCS.Report.XML {

    public class OptimizableBreakDown {
        public string FileType;
        public string BeforeSize;
        public string AfterSize;
        public string ReclaimedSize;

        public OptimizableBreakDown(string FileType, string BeforeSize, string AfterSize, string ReclaimedSize) {

            this.FileType = FileType;
            this.BeforeSize = BeforeSize;
            this.AfterSize = AfterSize;
            this.ReclaimedSize = ReclaimedSize;
        }

        public void ToXML(XmlWriter writer) {

            writer.WriteStartElement("OptimizableBreakDown");
            writer.WriteElementString("OptimizableBreakDownFileType", FileType);
            writer.WriteElementString("BeforeSize", BeforeSize);
            writer.WriteElementString("AfterEstimated", AfterSize);
            writer.WriteElementString("ReclaimedSize", ReclaimedSize);
            writer.WriteEndElement();
        }
    }
}
