/*
 * Moves DateEntry elements dated less than 30 days before a fixed day out of the Daily element and
 * into a new LastThirtyDaily element written directly after Daily. Each entry is read as a whole
 * and rebuilt as a string. It is then either written back in place or held in a list until the
 * closing Daily tag arrives. The list is created at each Optimize start tag, so entries are only
 * collected inside an Optimize element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace ReportViewer
{
    public class XmlFilterOptimizedReportLast30Days : XmlFilter
    {
        /// <summary>
        /// Entries held back for LastThirtyDaily, kept in document order.
        /// </summary>
        private List<string> _last30Days;
        private DateTime _today;

        public XmlFilterOptimizedReportLast30Days() : this(DateTime.Now) { }

        public XmlFilterOptimizedReportLast30Days(DateTime today)
        {
            // Drops the time of day, so an age is measured from midnight. For example, an entry 29
            // days and 23 hours earlier has Days 29 and is kept for LastThirtyDaily.
            _today = new DateTime(today.Year, today.Month, today.Day);
        }

        protected override bool ProcessNode(XmlReader xmlReader, XmlWriter xmlWriter)
        {
            if (XmlNodeType.Element == xmlReader.NodeType && xmlReader.IsStartElement("Optimize"))
            {
                _last30Days = new List<string>();
                return false;
            }
            else if (XmlNodeType.Element == xmlReader.NodeType && xmlReader.IsStartElement("DateEntry"))
            {
                // Assumes Date is the first child. ReadString leaves the reader on </Date>, which
                // ReadEndElement steps past.
                xmlReader.ReadToDescendant("Date");
                string sDate = xmlReader.ReadString();
                DateTime date = DateTime.Parse(sDate, DateTimeFormatInfo.InvariantInfo);

                TimeSpan ageOfDate = _today.Subtract(date);
                StringBuilder output = new StringBuilder();
                output.Append("<DateEntry>");
                output.AppendFormat("<Date>{0}</Date>", sDate);
                xmlReader.ReadEndElement();  // move past </Date>

                // Copies each later child element whole. The loop stops on </DateEntry>, which the
                // outer loop skips because true is returned, so the rebuilt string supplies the
                // end tag.
                while (xmlReader.IsStartElement())
                {
                    output.Append(xmlReader.ReadOuterXml());
                }
                output.Append("</DateEntry>");


                // TimeSpan.Days truncates. An entry 30 or more full days old stays in Daily.
                // Anything younger, including a date after the fixed day (which gives a negative
                // value), is deferred.
                if (ageOfDate.Days < 30)
                {
                    // if it's within last 30 days don't write it to the 
                    // outputstream. save it for later
                    _last30Days.Add(output.ToString());
                }
                else
                {
                    // if it's outside the period write it to the out put stream.
                    xmlWriter.WriteRaw(output.ToString());
                }
                return true;
            }
            else if (XmlNodeType.EndElement == xmlReader.NodeType && "Daily" == xmlReader.LocalName)
            {
                // after all <Daily><DateEntry> is processed, 
                // add <LastThirtyDaily><DateEntry> 
                xmlWriter.WriteEndElement();  // this is the </Daily> handling code
                // Because Daily is closed first, LastThirtyDaily becomes the sibling that follows
                // it. Returning true keeps the original </Daily> from being written a second time.
                xmlWriter.WriteStartElement("LastThirtyDaily");

                foreach (string entry in _last30Days)
                {
                    xmlWriter.WriteRaw(entry);
                }
                xmlWriter.WriteEndElement();

                return true;
            }

            return false;
        }
    }
}
