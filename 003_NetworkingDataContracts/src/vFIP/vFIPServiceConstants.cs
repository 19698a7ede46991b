/*
 * Holds the event key strings for gauge add, remove and switch, LED updates and brightness, plus a
 * remote API version of 6.0.0.0.
 */
using System;

namespace NetworkingDataContracts.vFIP
{
    public static class vFIPServiceConstants
    {
        public const string VFIP_EVENT_GAUGE_ADD = "ADDGAUGE";
        public const string VFIP_EVENT_GAUGE_REMOVE = "DELGAUGE";
        public const string VFIP_EVENT_GAUGE_SWITCH = "SWITCHGAUGE";
        public const string VFIP_EVENT_LEDUPDATE = "LEDUPDATE";
        public const string VFIP_EVENT_BRIGHTNESS = "BRIGHTNESS";

        public static readonly Version RemoteApiVersion = new Version(6, 0, 0, 0);
    }
}
