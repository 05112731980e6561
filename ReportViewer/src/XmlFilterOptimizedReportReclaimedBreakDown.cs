/*
 * Adds per-file-type totals of reclaimed sizes to an Optimize element. Each element named
 * Reclaimed followed by letters, other than ReclaimedTotal, has its value added to a running total
 * keyed by those letters. When </Optimize> arrives, one ReclaimedBreakDown element per key is
 * written just before that end tag.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace ReportViewer
{
    public class XmlFilterOptimizedReportReclaimedBreakDown : XmlFilter
    {
        private Dictionary<string, decimal> _fileTypeTotals;
        /// <summary>
        /// Group 1 captures the letters after Reclaimed, and these become the file type key.
        /// </summary>
        private readonly Regex _matchReclaimedElementName = new Regex("^Reclaimed([A-Za-z]+)$");

        protected override bool ProcessNode(XmlReader reader, XmlWriter writer)
        {
            if (XmlNodeType.Element == reader.NodeType && reader.IsStartElement("Optimize"))
            {
                // Totals restart at each Optimize start tag.
                _fileTypeTotals = new Dictionary<string, decimal>();
                return false;
            }
            else if (XmlNodeType.Element == reader.NodeType)
            {
                string elementName = reader.LocalName;
                Match match = _matchReclaimedElementName.Match(reader.LocalName);
                if (match.Success)
                {
                    string fileType = match.Groups[1].Value;
                    if ("Total" != fileType)
                    {
                        if (!_fileTypeTotals.ContainsKey(fileType))
                        {
                            _fileTypeTotals[fileType] = decimal.Zero;
                        }

                        // ReadString leaves the reader on the element's end tag. The start tag and
                        // text are written here, and because false is returned, WriteShallowNode
                        // copies that end tag to close the element. For example, ReclaimedImages
                        // values 10 and 5.5 in one Optimize element give an Images total of 15.5.
                        string sValue = reader.ReadString();
                        // A value that is not a decimal in invariant-culture form throws here.
                        _fileTypeTotals[fileType] += decimal.Parse(sValue, NumberFormatInfo.InvariantInfo);

                        writer.WriteStartElement(elementName);
                        writer.WriteString(sValue);
                        return false;
                    }
                }
            }
            else if (XmlNodeType.EndElement == reader.NodeType && "Optimize" == reader.LocalName)
            {
                foreach (string key in _fileTypeTotals.Keys)
                {
                    writer.WriteStartElement("ReclaimedBreakDown");
                    writer.WriteElementString("ReclaimedBreakDownFileType", key);
                    writer.WriteElementString("ReclaimedSize", _fileTypeTotals[key].ToString(NumberFormatInfo.InvariantInfo));
                    writer.WriteEndElement();
                }
                // False lets WriteShallowNode write </Optimize> after the breakdown elements, so
                // they end up as its last children.
                return false;

            }

            return false;
        }
    }
}
