/*
 * Collects folder paths in the order they are added and writes each as an InaccessibleFolderPath
 * with its path in InaccessibleFolderPathName, all inside one InaccessibleFolders element.
 */
using System.Collections.Generic;
using System.Xml;

namespace SharedCS.Report.XML {

    public class InaccessibleFolders {

        private class InaccessibleFolderPath {
            public string Path;

            public InaccessibleFolderPath(string Path) {
                this.Path = Path;
            }

            public void ToXML(XmlWriter writer) {
                writer.WriteStartElement("InaccessibleFolderPath");
                writer.WriteElementString("InaccessibleFolderPathName", Path);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Duplicate paths are kept. If none were added, ToXML still writes an empty
        /// InaccessibleFolders element, which the schema accepts.
        /// </summary>
        List<InaccessibleFolderPath> FolderPaths = new List<InaccessibleFolderPath>();

        public void AddFolderPath(string Path) {

            FolderPaths.Add(new InaccessibleFolderPath(Path));
        }

        public void ToXML(XmlWriter writer) {

            writer.WriteStartElement("InaccessibleFolders");
            foreach (InaccessibleFolderPath FolderPath in FolderPaths) {
                FolderPath.ToXML(writer);
            }
            writer.WriteEndElement();
        }
    }
}
