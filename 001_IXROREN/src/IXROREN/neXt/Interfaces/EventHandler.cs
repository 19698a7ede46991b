/*
 * Event delegate that passes the sender with two typed arguments.
 */
namespace IXROREN.neXt.Interfaces
{
    public delegate void EventHandler<TSender, T1, T2>(TSender sender, T1 arg1, T2 arg2);
}
