/*
 * Four states numbered implicitly from 0, Menu through Flying.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum SimulationGamestate
    {
        Menu,
        Loading,
        Briefing,
        Flying
    }
}
