/*
 * Models the root document of an add-on launch list for XmlSerializer. Type and version become
 * attributes, then the elements follow in their set Order, with each Addon in Addons written as a
 * repeated Launch.Addon element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace BridgeHelper
{
    [XmlRoot(ElementName = "SimBase.Document")]
    public class SimBase
    {
        [XmlAttribute]
        public string Type { get; set; } = "Launch";

        [XmlAttribute]
        public string version { get; set; } = "1,0";

        [XmlElement(Order = 1)]
        public string Descr { get; set; } = "Launch";

        [XmlElement(Order = 2)]
        public string Filename { get; set; } = "dll.xml";

        [XmlElement(Order = 3)]
        public string Disabled { get; set; } = "False";

        [XmlElement(ElementName = "Launch.ManualLoad", Order = 4)]
        public string LaunchManualLoad { get; set; } = "False";

        /// <summary>
        /// XmlSerializer fills this field on read, and with no Launch.Addon elements it stays
        /// empty.
        /// </summary>
        [XmlElement(ElementName = "Launch.Addon", Order = 5)]
        public List<Addon> Addons = new List<Addon>();
    }
}
