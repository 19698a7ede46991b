namespace IXROREN.neXt.Interfaces
{
    /// <summary>
    /// The simulations the detection knows. Values shared with XSimulationType keep its numbers.
    /// </summary>
    public enum SimulationTypes
    {
        UNKNOWN = 0,
        FSX = 1,
        P3Dv3 = 2,
        DCS = 4,
        XPLANE = 8,
        FSX_SE = 16,
        P3Dv2 = 32,
        SCS = 64,
        IRACING = 128,
        P3Dv4 = 512,
        FSW = 1024,
        RAILWORKS = 2048,
        P3Dv5 = 4096,
        P3Dv6 = 8192,
        MSFS = 16384,
        MSFS24 = 32768,
        CUSTOM = 65536
    }
}
