/*
 * Collects one entry per unsupported file type, each holding a type name, size and quantity as
 * strings. ToXML writes them in insertion order as UnsupportedFileType children of a single
 * SkippedFilesUnsupported element. A type name is written as plain text unless it equals one of
 * two key values, which are wrapped in a LocalisableString child instead. With no entries added,
 * an empty SkippedFilesUnsupported element is still written, which the schema accepts.
 */
using System.Collections.Generic;
using System.Xml;

namespace SharedCS.Report.XML {

    public class SkippedFilesUnsupported {

        private class UnsupportedFile {
            public string FileTypeName;
            public string FileSize;
            public string Quantity;

            public UnsupportedFile(string FileTypeName, string FileSize, string Quantity) {
                this.FileTypeName = FileTypeName;
                this.FileSize = FileSize;
                this.Quantity = Quantity;
            }

            public void ToXML(XmlWriter writer) {

                // Only these two exact, case-sensitive values are wrapped; any other name, such as
                // "jpg", goes out as plain UnsupportedFileTypeName text.
                bool Localisable = FileTypeName == "FileTypeNoExtension" || FileTypeName == "FileTypeOther";

                writer.WriteStartElement("UnsupportedFileType");
                if (Localisable) {
                    writer.WriteStartElement("UnsupportedFileTypeName");
                    writer.WriteElementString("LocalisableString", FileTypeName);
                    writer.WriteEndElement();
                } else {
                    writer.WriteElementString("UnsupportedFileTypeName", FileTypeName);
                }
                // Size and quantity are written unchanged, so they must already be decimal strings
                // to validate.
                writer.WriteElementString("UnsupportedSize", FileSize);
                writer.WriteElementString("UnsupportedQuantity", Quantity);
                writer.WriteEndElement();
            }
        }

        List<UnsupportedFile> unsupportedFiles = new List<UnsupportedFile>();

        public void AddUnsupportedFile(string FileTypeName, string FileSize, string Quantity) {
            unsupportedFiles.Add(new UnsupportedFile(FileTypeName, FileSize, Quantity));
        }

        public void ToXML(XmlWriter writer) {
            writer.WriteStartElement("SkippedFilesUnsupported");
            foreach (UnsupportedFile Unsupported in unsupportedFiles) {
                Unsupported.ToXML(writer);
            }
            writer.WriteEndElement();
        }

    }

}
