/*
 * Holds one keyed option as a string, written as the Key and Value XML attributes, and converts
 * that string to typed values on demand using invariant culture. ValueString falls back to
 * DefaultValueString while no own value is set. SetValue is the path that raises OnValueChanged;
 * the As* setters write the string and call SetDirty but raise no event.
 */
namespace IXROREN.neXt.Xml;

using System;
using System.Globalization;
using System.Xml.Serialization;
using IXROREN.neXt.Interfaces;
using IXROREN.neXt.Interfaces.Base;

[Serializable]
public class SerializableOption : ISerializableOption {
    public event EventHandler<object, string, string> OnValueChanged;
    public void RaiseValueChanged(string oldVal, string newVal) { OnValueChanged?.Invoke(this, oldVal, newVal); }
    [XmlAttribute] public string Key { get; set; }
    private string _ValueString;
    /// <summary>
    /// An empty or null own value reads as the default, so serialization writes the default into
    /// Value when nothing else was set.
    /// </summary>
    [XmlAttribute("Value")] public string ValueString { get => !string.IsNullOrEmpty(_ValueString) ? _ValueString : DefaultValueString; set => _ValueString = value; }
    [XmlIgnore] public string ValueType { get; set; }
    [XmlIgnore] public string DefaultValueString { get; set; }

    public SerializableOption() { ValueString = string.Empty; DefaultValueString = string.Empty; }
    public SerializableOption(string key) : this() { Key = key; }
    public SerializableOption(string key, string defaultValue) : this(key) { DefaultValueString = defaultValue; }

    /// <summary>
    /// Shallow copy: the clone keeps the same OnValueChanged subscribers, since the event's
    /// delegate field is copied too.
    /// </summary>
    public virtual object Clone() => MemberwiseClone();

    public virtual void SetDirty() { }
    public T GetValue<T>() => GetValue<T>(default(T));
    public T GetValue<T>(T defValue = default(T)) {
        try {
            // Empty here means there is no default either, so default(T) comes back rather than
            // defValue.
            if (string.IsNullOrEmpty(ValueString)) {
                if (string.IsNullOrEmpty(DefaultValueString)) { return default(T); }
                return (T)Convert.ChangeType(DefaultValueString, typeof(T), CultureInfo.InvariantCulture);
            }
            if (typeof(T) == typeof(Version)) { return (T)(object)Version.Parse(ValueString); }
            if (typeof(T).IsEnum) { return (T)Enum.Parse(typeof(T), ValueString, true); }
            if (typeof(T) == typeof(Guid)) { return (T)(object)Guid.Parse(ValueString); }
            // Only "1" or "true" in any case read as true; "yes" or "0" give false.
            if (typeof(T) == typeof(Boolean)) { return (T)Convert.ChangeType(ValueString == "1" || string.Compare(ValueString, "true", true) == 0, typeof(T), CultureInfo.InvariantCulture); }
            return (T)Convert.ChangeType(ValueString, typeof(T), CultureInfo.InvariantCulture);
        }
        catch (OverflowException) { return defValue; }
        catch { return defValue; }
    }

    public bool SetValue(object value) {
        // Compares against ValueString, which includes the default. With default "5", SetValue(5)
        // returns false and stores nothing.
        if (Convert.ToString(value, CultureInfo.InvariantCulture) != ValueString) {
            var oldVal = ValueString;
            ValueString = Convert.ToString(value, CultureInfo.InvariantCulture);
            SetDirty();
            RaiseValueChanged(oldVal, ValueString);
            return true;
        }
        return false;
    }


    [XmlIgnore] public bool AsBoolean { get => GetValue<bool>(); set { ValueString = Convert.ToString(value, CultureInfo.InvariantCulture); SetDirty(); } }
    [XmlIgnore] public string AsString { get => ValueString; set { ValueString = Convert.ToString(value, CultureInfo.InvariantCulture); SetDirty(); } }
    [XmlIgnore] public int AsInt { get => GetValue<int>(); set { ValueString = Convert.ToString(value, CultureInfo.InvariantCulture); SetDirty(); } }

    /// <summary>
    /// Reads hex with an optional "0x" prefix; unparsable text gives 0. The setter writes "0x" plus
    /// 16 uppercase digits, so 255 becomes 0x00000000000000FF.
    /// </summary>
    [XmlIgnore] public ulong AsUInt64 { get { ulong retVal = 0ul; ulong.TryParse(ValueString?.StartsWith("0x") == true ? ValueString.Substring(2) : ValueString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out retVal); return retVal; } set { ValueString = "0x" + value.ToString("X16"); SetDirty(); } }

    [XmlIgnore] public double AsDouble { get => GetValue<double>(); set { ValueString = Convert.ToString(value, CultureInfo.InvariantCulture); SetDirty(); } }
    public override string ToString() => GetType().Name + " '" + Key + "'='" + ValueString + "'";
}
