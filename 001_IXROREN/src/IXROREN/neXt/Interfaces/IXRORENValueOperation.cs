/*
 * Fifteen value operations numbered implicitly from 0 to 14, so inserting or reordering members
 * shifts every later number.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum IXRORENValueOperation
    {
        Set,
        Increment,
        Decrement,
        SetBit,
        ClearBit,
        ToggleBit,
        AppendChars,
        DeleteChars,
        ClearChars,
        SetEventValue,
        SetEventValue_Inverted,
        SetEventValue_Normalized,
        SetEventValue_Normalized_Inverted,
        SetEventValue_AxisValue,
        SetEventValue_AxisPercent
    }
}
