/*
 * Describes one add-on entry for XML serialization. Disabled and ManualLoad are strings defaulting
 * to "False", the ShouldSerialize methods leave out empty DLL names, and IsDisabled is derived
 * from Disabled rather than written.
 */
using System;
using System.Xml.Serialization;

namespace BridgeHelper
{
    public class Addon
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public bool ShouldSerializeDllStartName()
        {
            return !String.IsNullOrEmpty(DllStartName);
        }

        public string Disabled { get; set; } = "False";

        public string ManualLoad { get; set; } = "False";

        public bool ShouldSerializeDllStopName()
        {
            return !String.IsNullOrEmpty(DllStopName);
        }

        public string DllStartName { get; set; }

        [XmlIgnore()]
        public bool IsDisabled
        {
            // The comparison ignores case, so "TRUE" or "true" gives true, while null or any other
            // text gives false.
            get { return String.Compare(Disabled, bool.TrueString, true) == 0; }
        }

        public string DllStopName { get; set; }
    }
}
