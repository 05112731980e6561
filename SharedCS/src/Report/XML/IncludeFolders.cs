/*
 * Collects folder paths in insertion order and writes each as a FolderPath holding a
 * FolderPathName text element. They sit inside one element named IncludedFolders, the name the
 * schema declares.
 */
using System.Collections.Generic;
using System.Xml;

namespace SharedCS.Report.XML {

    public class IncludeFolders {

        private class FolderPath {
            public string Path;

            public FolderPath(string Path) {
                this.Path = Path;
            }

            public void ToXML(XmlWriter writer) {
                writer.WriteStartElement("FolderPath");
                writer.WriteElementString("FolderPathName", Path);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Duplicates are kept. With no paths added, an empty IncludedFolders element is still
        /// written, which the schema accepts.
        /// </summary>
        List<FolderPath> FolderPaths = new List<FolderPath>();

        public void AddFolderPath(string Path) {

            FolderPaths.Add(new FolderPath(Path));
        }

        public void ToXML(XmlWriter writer) {

            writer.WriteStartElement("IncludedFolders");
            foreach (FolderPath FolderPath in FolderPaths) {
                FolderPath.ToXML(writer);
            }
            writer.WriteEndElement();
        }
    }
}
