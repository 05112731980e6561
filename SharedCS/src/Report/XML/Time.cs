/*
 * Writes a Time element with the start and finish as invariant-culture timestamps, followed by the
 * running time split into days, hours, minutes and seconds.
 */
using System;
using System.Xml;

namespace SharedCS.Report.XML {

    public class Time {
        public DateTime StartTime;
        public DateTime EndTime;
        /// <summary>
        /// Gives the xs:dateTime form without fractional seconds or a zone offset, as the schema
        /// expects.
        /// </summary>
        string FormatString = "yyyy-MM-ddTHH:mm:ss";

        TimeSpan runningTime;

        public Time(DateTime StartTime, DateTime EndTime) {

            this.StartTime = StartTime;
            this.EndTime = EndTime;
        }

        public void ToXML(XmlWriter writer) {

            // Recomputed on each call from the public fields. Example: 26 h 30 min 15 s gives Days
            // 1, Hours 2, Minutes 30, Seconds 15; milliseconds are dropped.
            runningTime = EndTime - StartTime;
            writer.WriteStartElement("Time");
            writer.WriteElementString("StartDateTime", StartTime.ToString(FormatString, System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteElementString("FinishDateTime", EndTime.ToString(FormatString, System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteElementString("RunningTimeDays", runningTime.Days.ToString());
            writer.WriteElementString("RunningTimeHours", runningTime.Hours.ToString());
            writer.WriteElementString("RunningTimeMinutes", runningTime.Minutes.ToString());
            writer.WriteElementString("RunningTimeSeconds", runningTime.Seconds.ToString());
            writer.WriteEndElement();
        }
    }
}
