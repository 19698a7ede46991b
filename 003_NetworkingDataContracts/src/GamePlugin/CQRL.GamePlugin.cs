/*
 * Defines two interfaces, one for each direction of a game plugin link. IGamePluginService holds
 * the calls a plugin makes: connect with simulator and version details, send setup, aircraft, data
 * and command references, push value updates and log events, then disconnect.
 * IGamePluginServiceCallback holds the calls going back to the plugin: start or stop monitoring a
 * reference, singly or as a batch, force an update, set a value, run a command or key macro,
 * request the aircraft list, and shut down. GamePluginTypeID tags the type of a monitored value,
 * and XSimulationType identifies the connecting simulator.
 */
namespace NetworkingDataContracts.GamePlugin
{
    using System;
    using IXROREN.neXt.Interfaces;
    using IXROREN.neXt.Interfaces.Events;

    public enum GamePluginTypeID
    {
        Double = 0,
        String = 1,
        Bool = 2,
        Long = 3,
        /// <summary>
        /// StringUTF8 has no explicit value, so the compiler gives it 4, one more than Long.
        /// </summary>
        StringUTF8,
    }
    public interface IGamePluginService
    {
        /// <summary>
        /// This is the only member of the service that returns a value, a bool; every other call is
        /// void.
        /// </summary>
        bool GamePlugin_Connect(XSimulationType simType, string pluginName, string providerName, System.Version version, string simVersion);

        void GamePlugin_Setup(XSetupRecord setupRecord);

        void GamePlugin_Disconnect();

        void GamePlugin_AircraftChanged(XAircraftEntry aircraft);

        void GamePlugin_AddAircraft(XAircraftEntry aircraft);

        /// <summary>
        /// category is optional and is null when the caller leaves it out.
        /// </summary>
        void GamePlugin_AddDataRef(XDataRefModel dataRef, string category = null);

        void GamePlugin_AddCommandRef(XCommandRefModel dataRef);

        void GamePlugin_RemoveDataRefs();

        /// <summary>
        /// newValue is typed as object, so the receiver must interpret it; sequence is an unsigned
        /// 64-bit counter sent with each update.
        /// </summary>
        void GamePlugin_UpdateData(string dataRef, object newValue, ulong sequence);

        void GamePlugin_LogEvent(string eventName, ulong eventData);
    }
    public interface IGamePluginServiceCallback
    {
        void StartBatchMonitoring(XBatchMonitor monitor);

        void StopBatchMonitoring(Guid monitorID);

        /// <summary>
        /// If the caller gives no type, the value is monitored as Double (0).
        /// </summary>
        void StartMonitoring(string dataRef, GamePluginTypeID valueDataType = GamePluginTypeID.Double);

        void StopMonitoring(string dataRef);

        void ForceUpdate(string dataRef);

        void SetValue(string dataref, double newValue);

        void ExecuteCommand(string cmdRef, XCommandType cmdType);

        void ExecuteKeys(IKeyMacro keys, IXRORENKeyboardOption option);

        void GetAircrafts();

        void RequestAttention(string message);

        void Shutdown();
    }
    public interface IXDataModel
    {
        string GetName();
    }
    public interface IXDataRefModel
    {
        object CurrentValue { get; set; }
        int DataSize { get; set; }
        string DefaultUnit { get; set; }
        string Description { get; set; }
        bool Disposable { get; set; }
        /// <summary>
        /// IsString is the only get-only member, so implementers compute it instead of having it
        /// assigned.
        /// </summary>
        bool IsString { get; }
        string Name { get; set; }
        int NumberOfChilds { get; set; }
        bool ReadOnly { get; set; }
        GamePluginTypeID ValueType { get; set; }
    }
    public enum XCommandType
    {
        FireAndForget = 0,
        StartCommand = 1,
        EndCommand = 2,
    }
    /// <summary>
    /// Every nonzero value is a distinct power of two, but the enum has no Flags attribute. The
    /// members are not listed in numeric order: P3Dv4 = 512 comes before SCS = 64, and no member
    /// uses 256.
    /// </summary>
    public enum XSimulationType
    {
        UNKNOWN = 0,
        FSX = 1,
        P3Dv3 = 2,
        DCS = 4,
        XPLANE = 8,
        FSX_SE = 16,
        P3Dv2 = 32,
        P3Dv4 = 512,
        SCS = 64,
        IRACING = 128,
        FSW = 1024,
        RAILWORKS = 2048,
    }
}
