namespace IXROREN.neXt.Xml;

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using IXROREN.neXt.Interfaces;

#pragma warning disable CA1050


/// <summary>
/// This class is used to serializable objects. This allows extendable xml serialization
/// </summary>
/// <typeparam name="T">The specific type to be serialized</typeparam>
public sealed partial class XmlAnyObject<T> : IXmlSerializable where T : IXmlAnyObject {
    public XmlAnyObject() { }
    public XmlAnyObject(T t) { Value = t; }

    public T Value { get; set; }
    public XmlSchema GetSchema() => null;
}
