/*
 * Flag set where ALL is OFFSET combined with CONTROL, since 1 | 2 = 3.
 */
using System;

namespace IXROREN.neXt.Interfaces
{
    [Flags]
    public enum IXRORENDefinitionTypes
    {
        OFFSET = 1,
        CONTROL = 2,
        ALL = 3
    }
}
