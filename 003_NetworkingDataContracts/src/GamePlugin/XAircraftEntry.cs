namespace NetworkingDataContracts.GamePlugin
{
    /// <summary>
    /// An aircraft that a game plugin reports to IGamePluginService.
    /// </summary>
    public class XAircraftEntry
    {
        public string Name { get; set; } = string.Empty;
    }
}
