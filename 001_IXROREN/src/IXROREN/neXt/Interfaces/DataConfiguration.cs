/*
 * Names short identifiers as string constants, such as "gfx" for Graphics and "lang" for
 * Localization. Because they are const, their values are compiled into any code that uses them.
 */
namespace IXROREN.neXt.Interfaces
{
    public class DataConfiguration
    {
        public const string Data = "data";
        public const string IXROREN = "ixroren";
        public const string Devices = "devices";
        public const string Graphics = "gfx";
        public const string Gauges = "gauges";
        public const string Localization = "lang";
        public const string Special = "special";
        public const string Vendor = "vendor";
        public const string XPlane = "xplane";

    }
}
