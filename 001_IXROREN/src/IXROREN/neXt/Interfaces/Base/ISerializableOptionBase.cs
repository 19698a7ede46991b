namespace IXROREN.neXt.Interfaces.Base
{
    /// <summary>
    /// A keyed option whose value is kept as text and read back typed.
    /// </summary>
    public interface ISerializableOptionBase
    {
        string Key { get; set; }

        T GetValue<T>();

        bool SetValue(object value);
    }
}
