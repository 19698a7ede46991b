/*
 * Flag set where BOTH is SHORT combined with LONG, since 0x01 | 0x02 = 0x03.
 */
using System;

namespace IXROREN.neXt.Interfaces
{
    [Flags]
    public enum PROGRAMMABLEBUTTONSTATUS
    {
        OFF = 0,
        SHORT = 0x01,
        LONG = 0x02,
        BOTH = 0x03
    }
}
