namespace IXROREN.neXt.Interfaces.Base
{
    /// <summary>
    /// A list of options found by key, ignoring case.
    /// </summary>
    public interface ISerializableList
    {
        ISerializableOptionBase this[string key] { get; set; }
    }
}
