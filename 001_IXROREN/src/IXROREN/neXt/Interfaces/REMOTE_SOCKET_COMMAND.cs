/*
 * Five remote commands numbered 1 to 5, so zero names no command.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum REMOTE_SOCKET_COMMAND
    {
        PushImage = 0x1,
        PushImageNonFlipped = 0x2,
        PushImageRaw = 0x3,
        PushImageRawNonFlipped = 0x4,
        LedChange = 0x5

    }
}
