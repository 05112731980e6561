/*
 * Writes an XML Schema for the report document: a DetailedScan root whose children are Misc, Time,
 * DataOverview, Before, After, Reclaimed, OptimizableBreakDown, SkippedFilesUnsupported,
 * IncludedFolders and InaccessibleFolders, in that sequence. Each declaration mirrors the element
 * names and nesting that the matching writer class in this namespace emits. A name or nesting
 * change in one of those classes must be repeated here for output to keep validating. Translatable
 * text is modelled by a global LocalisableString element and a mixed LocalisableStringType that
 * contains it.
 */
using System.Xml;

namespace SharedCS.Report.XML {
    public class Schema {

        public void ToXML(XmlWriter writer) {

            /* Note - for some reason it doesn't work to have the schema element in with the other namespace,
             * which would be a better way to set it to map to DetailedScan, so instead we use the xs:. */

            writer.WriteStartElement("xs", "schema", "http://www.w3.org/2001/XMLSchema");
            // Declaring the default namespace as empty makes unprefixed QName values such as
            // type="LocalisableStringType" and ref="LocalisableString" resolve to no namespace.
            // That matches the components of this schema, which declares no targetNamespace.
            writer.WriteAttributeString("xmlns", "");

            // We are defining our own localisable string type.            
            writer.WriteStartElement("xs", "element", null);
                // The xs: in this attribute value is a QName resolved through the prefix bound on
                // the schema element, so this global element holds plain string text.
                writer.WriteAttributeString("type", "xs:string");
            writer.WriteAttributeString("name", "LocalisableString");
            writer.WriteEndElement();

            // Passing null as the namespace makes the writer reuse the namespace already bound to
            // the xs prefix on the schema element; every later xs element relies on this.
            writer.WriteStartElement("xs", "complexType", null);
            writer.WriteAttributeString("name", "LocalisableStringType");
            // mixed=true lets text sit beside child elements. An element of this type therefore
            // validates with plain text, with LocalisableString children, or with both.
            writer.WriteAttributeString("mixed", "true");
            writer.WriteStartElement("xs", "sequence", null);
            // Because minOccurs on the sequence is 0, an element of this type may have no
            // LocalisableString child at all, only text or nothing.
            writer.WriteAttributeString("minOccurs", "0");
            writer.WriteStartElement("xs", "element", null);
            // ref reuses the global declaration above, so each child is named LocalisableString
            // and typed xs:string; maxOccurs unbounded allows any number of them.
            writer.WriteAttributeString("ref", "LocalisableString");
            writer.WriteAttributeString("maxOccurs", "unbounded");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();

            // The root element; everything declared from here to the four closing calls at the end
            // is nested inside it.
            writer.WriteStartElement("xs", "element", null);
            writer.WriteAttributeString("name", "DetailedScan");
                writer.WriteStartElement("xs", "complexType", null);
                    // An xs:sequence fixes child order, so a report validates only if its parts
                    // are written in the order declared below.
                    writer.WriteStartElement("xs", "sequence", null);
                        // With no occurrence attributes, XSD defaults make Misc required exactly
                        // once, and it comes first.
                        writer.WriteStartElement("xs", "element", null);
                        writer.WriteAttributeString("name", "Misc");
                            writer.WriteStartElement("xs", "complexType", null);
                                writer.WriteStartElement("xs", "sequence", null);
                                    writer.WriteStartElement("xs", "element", null);
                                        writer.WriteAttributeString("name", "Status");
                                        // Matches the Misc class, which wraps the status in a
                                        // LocalisableString child.
                                        writer.WriteAttributeString("type", "LocalisableStringType");
                                    writer.WriteEndElement();
                                        writer.WriteStartElement("xs", "element", null);
                                        writer.WriteAttributeString("name", "NumberOptimizableFiles");
                                        // The count must be an integer lexical value: "42" passes,
                                        // while "42.0" or an empty string fails.
                                        writer.WriteAttributeString("type", "xs:integer");
                                    writer.WriteEndElement();
                                        writer.WriteStartElement("xs", "element", null);
                                        writer.WriteAttributeString("name", "NXPVersion");
                                        // The version is any string, including an empty one.
                                        writer.WriteAttributeString("type", "xs:string");
                                    writer.WriteEndElement();
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();

                        // Required exactly once, directly after Misc.
                        writer.WriteStartElement("xs", "element", null);
                        writer.WriteAttributeString("name", "Time");
                            writer.WriteStartElement("xs", "complexType", null);
                                writer.WriteStartElement("xs", "sequence", null);
                                    writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "StartDateTime");
                                    // The Time class writes yyyy-MM-ddTHH:mm:ss with the invariant
                                    // culture, which is a valid xs:dateTime form without a zone
                                    // offset.
                                    writer.WriteAttributeString("type", "xs:dateTime");
                                writer.WriteEndElement();
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "FinishDateTime");
                                    writer.WriteAttributeString("type", "xs:dateTime");
                                writer.WriteEndElement();
                                    writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "RunningTimeDays");
                                    // Days, hours, minutes and seconds are integers; xs:integer
                                    // also accepts a leading minus sign.
                                    writer.WriteAttributeString("type", "xs:integer");
                                writer.WriteEndElement();
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "RunningTimeHours");
                                    writer.WriteAttributeString("type", "xs:integer");
                                writer.WriteEndElement();
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "RunningTimeMinutes");
                                    writer.WriteAttributeString("type", "xs:integer");
                                writer.WriteEndElement();
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "RunningTimeSeconds");
                                    writer.WriteAttributeString("type", "xs:integer");
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteStartElement("xs", "element", null);
                    writer.WriteAttributeString("name", "DataOverview");
                    // maxOccurs unbounded lets DataOverview repeat, and with the default minOccurs
                    // at least one must appear.
                    writer.WriteAttributeString("maxOccurs", "unbounded");
                        writer.WriteStartElement("xs", "complexType", null);
                            writer.WriteStartElement("xs", "sequence", null);
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "DataOverviewDataTypeName");
                                    writer.WriteAttributeString("type", "LocalisableStringType");
                                writer.WriteEndElement();
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "DataOverviewSize");
                                    // Sizes typed xs:decimal accept "1024" and "10.5" but reject
                                    // "10,5", a unit suffix or an empty string; the same holds for
                                    // every size below.
                                    writer.WriteAttributeString("type", "xs:decimal");
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteStartElement("xs", "element", null);
                    // Before, After and Reclaimed each appear exactly once, in this order, and
                    // share one shape: a localisable name followed by a decimal size.
                    writer.WriteAttributeString("name", "Before");
                        writer.WriteStartElement("xs", "complexType", null);
                            writer.WriteStartElement("xs", "sequence", null);
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "BeforeName");
                                    writer.WriteAttributeString("type", "LocalisableStringType");
                                writer.WriteEndElement();
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "BeforeSize");
                                    writer.WriteAttributeString("type", "xs:decimal");
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteStartElement("xs", "element", null);
                    // Follows Before in the sequence.
                    writer.WriteAttributeString("name", "After");
                        writer.WriteStartElement("xs", "complexType", null);
                            writer.WriteStartElement("xs", "sequence", null);
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "AfterName");
                                    writer.WriteAttributeString("type", "LocalisableStringType");
                                writer.WriteEndElement();
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "AfterSize");
                                    writer.WriteAttributeString("type", "xs:decimal");
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteStartElement("xs", "element", null);
                    // Follows After in the sequence.
                    writer.WriteAttributeString("name", "Reclaimed");
                        writer.WriteStartElement("xs", "complexType", null);
                            writer.WriteStartElement("xs", "sequence", null);
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "ReclaimedName");
                                    writer.WriteAttributeString("type", "LocalisableStringType");
                                writer.WriteEndElement();
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "ReclaimedSize");
                                    writer.WriteAttributeString("type", "xs:decimal");
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteStartElement("xs", "element", null);
                    writer.WriteAttributeString("name", "OptimizableBreakDown");
                    // Repeats like DataOverview and needs at least one occurrence.
                    writer.WriteAttributeString("maxOccurs", "unbounded");
                        writer.WriteStartElement("xs", "complexType", null);
                            writer.WriteStartElement("xs", "sequence", null);
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "OptimizableBreakDownFileType");
                                    // The file type is plain xs:string here, not
                                    // LocalisableStringType, matching the OptimizableBreakDown
                                    // class, which writes it without a wrapper.
                                    writer.WriteAttributeString("type", "xs:string");
                                writer.WriteEndElement();
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "BeforeSize");
                                    writer.WriteAttributeString("type", "xs:decimal");
                                writer.WriteEndElement();
                                writer.WriteStartElement("xs", "element", null);
                                    // AfterEstimated is the name the OptimizableBreakDown class
                                    // uses for its after size.
                                    writer.WriteAttributeString("name", "AfterEstimated");
                                    writer.WriteAttributeString("type", "xs:decimal");
                                writer.WriteEndElement();
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "ReclaimedSize");
                                    writer.WriteAttributeString("type", "xs:decimal");
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteStartElement("xs", "element", null);
                    // Required, but its children are optional, so an empty SkippedFilesUnsupported
                    // element validates.
                    writer.WriteAttributeString("name", "SkippedFilesUnsupported");
                        writer.WriteStartElement("xs", "complexType", null);
                            writer.WriteStartElement("xs", "sequence", null);
                                writer.WriteStartElement("xs", "element", null);
                                    writer.WriteAttributeString("name", "UnsupportedFileType");
                                    writer.WriteAttributeString("minOccurs", "0");
                                    // Any number of UnsupportedFileType entries, including none.
                                    writer.WriteAttributeString("maxOccurs", "unbounded");
                                    writer.WriteStartElement("xs", "complexType", null);
                                        writer.WriteStartElement("xs", "sequence", null);
                                            writer.WriteStartElement("xs", "element", null);
                                                writer.WriteAttributeString("name", "UnsupportedFileTypeName");
                                                // LocalisableStringType accepts both forms the
                                                // writer produces: plain text, or a single
                                                // LocalisableString child for the two special type
                                                // names.
                                                writer.WriteAttributeString("type", "LocalisableStringType");
                                                // The type name may also be left out entirely.
                                                writer.WriteAttributeString("minOccurs", "0");
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("xs", "element", null);
                                                writer.WriteAttributeString("name", "UnsupportedSize");
                                                writer.WriteAttributeString("type", "xs:decimal");
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("xs", "element", null);
                                                writer.WriteAttributeString("name", "UnsupportedQuantity");
                                                // Quantity is typed decimal like the sizes, so whole
                                                // counts such as "3" validate.
                                                writer.WriteAttributeString("type", "xs:decimal");
                                            writer.WriteEndElement();
                                        writer.WriteEndElement();
                                    writer.WriteEndElement();
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();
                    writer.WriteEndElement();

                writer.WriteStartElement("xs", "element", null);
                // Required even when no folders were added, since FolderPath below has minOccurs
                // 0.
                writer.WriteAttributeString("name", "IncludedFolders");
                    writer.WriteStartElement("xs", "complexType", null);
                        writer.WriteStartElement("xs", "sequence", null);
                            writer.WriteStartElement("xs", "element", null);
                                writer.WriteAttributeString("name", "FolderPath");
                                writer.WriteAttributeString("minOccurs", "0");
                                writer.WriteAttributeString("maxOccurs", "unbounded");
                                writer.WriteStartElement("xs", "complexType", null);
                                    writer.WriteStartElement("xs", "sequence", null);
                                        writer.WriteStartElement("xs", "element", null);
                                            writer.WriteAttributeString("name", "FolderPathName");
                                                // Folder paths are unrestricted strings.
                                                writer.WriteAttributeString("type", "xs:string");
                                        writer.WriteEndElement();
                                    writer.WriteEndElement();
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();
                    writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("xs", "element", null);
                writer.WriteAttributeString("name", "InaccessibleFolders");
                // The only top-level child with minOccurs 0, so the whole InaccessibleFolders
                // element may be omitted; it is last in the sequence.
                writer.WriteAttributeString("minOccurs", "0");
                    writer.WriteStartElement("xs", "complexType", null);
                        writer.WriteStartElement("xs", "sequence", null);
                            writer.WriteStartElement("xs", "element", null);
                            writer.WriteAttributeString("name", "InaccessibleFolderPath");
                            writer.WriteAttributeString("minOccurs", "0");
                            // Any number of inaccessible paths, including none.
                            writer.WriteAttributeString("maxOccurs", "unbounded");
                                writer.WriteStartElement("xs", "complexType", null);
                                    writer.WriteStartElement("xs", "sequence", null);
                                        writer.WriteStartElement("xs", "element", null);
                                            writer.WriteAttributeString("name", "InaccessibleFolderPathName");
                                                writer.WriteAttributeString("type", "xs:string");
                                        writer.WriteEndElement();
                                    writer.WriteEndElement();
                                writer.WriteEndElement();
                            writer.WriteEndElement();
                        writer.WriteEndElement();
                    writer.WriteEndElement();
                writer.WriteEndElement();
            // These closing calls pair with the openings by count, not by indentation. In order,
            // they close the DetailedScan sequence, its complexType, the DetailedScan element and
            // the xs:schema element, and must stay matched with those four openings.
            writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();
        }
    }
}
