/*
 * Six outcomes of a device read; Success is 0, which makes it the default.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum PanelDevicReadStatus
    {
        Success,
        WaitTimedOut,
        WaitFail,
        NoDataRead,
        ReadError,
        NotConnected
    }
}
