/*
 * Replaces string keys in an XML document with text read from static non-public properties of a
 * given type. Schema elements typed LocalisableStringType are retyped as xs:string. Each
 * LocalisableString element is removed, leaving the looked-up text directly inside its parent. For
 * example, <Name><LocalisableString>Key</LocalisableString></Name> becomes <Name>value</Name>,
 * where value is the Key property's value.
 */
using System;
using System.Reflection;
using System.Xml;

namespace ReportViewer
{
    public class XmlStringLocaliser : XmlFilter
    {
        private Type _strings;

        /// <summary>
        /// Hidden so that an instance can only be built with a lookup type.
        /// </summary>
        private XmlStringLocaliser() { }

        public XmlStringLocaliser(Type strings)
        {
            _strings = strings;
        }

        protected override bool ProcessNode(XmlReader xmlReader, XmlWriter xmlWriter)
        {
            // 2 overrides to add the support for localisable string
            if (xmlReader.IsStartElement("element", "http://www.w3.org/2001/XMLSchema")
                && xmlReader.GetAttribute("type") == "LocalisableStringType")
            {
                // convert the xml schema about the type of localisable string
                xmlWriter.WriteStartElement("element", "http://www.w3.org/2001/XMLSchema");
                // Attributes are walked one by one so that only type is swapped; the rest keep
                // their namespace and value.
                xmlReader.MoveToFirstAttribute();

                do
                {
                    if ("type" == xmlReader.LocalName)
                    {
                        xmlWriter.WriteAttributeString("type", "xs:string");
                    }
                    else
                    {
                        xmlWriter.WriteAttributeString(xmlReader.LocalName, xmlReader.NamespaceURI, xmlReader.Value);
                    }
                } while (xmlReader.MoveToNextAttribute());

                // Returns the reader to the element so the outer loop continues from it. The
                // element itself is written empty.
                xmlReader.MoveToElement();
                xmlWriter.WriteEndElement();

                return true;
            }
            else if (xmlReader.IsStartElement("LocalisableString"))
            {
                // a hack for the usage of the Localisable string
                string key = xmlReader.ReadString();
                // If the type has no static non-public property with that name, GetProperty
                // returns null and the GetValue call throws.
                object propValue = _strings.GetProperty(key, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null, BindingFlags.Static | BindingFlags.GetProperty, null, null, null);
                xmlWriter.WriteString(propValue.ToString());

                // After ReadString the reader is on </LocalisableString>, so returning true drops
                // both tags and only the text remains.
                return true;
            }
            return false;
        }
    }
}
