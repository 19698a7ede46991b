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

    // serializers made with a root attribute are not cached by the runtime: keep one per type and element name
    static readonly System.Collections.Concurrent.ConcurrentDictionary<(System.Type, string), XmlSerializer> serializers = new System.Collections.Concurrent.ConcurrentDictionary<(System.Type, string), XmlSerializer>();
    static XmlSerializer GetSerializer(System.Type type, string elementName) =>
        serializers.GetOrAdd((type, elementName), key => new XmlSerializer(key.Item1, new XmlRootAttribute(key.Item2)));

    /// <summary>
    /// Reads the one element inside, naming a type registered with XmlSerializationManager.RegisterExtensionType, into Value.
    /// </summary>
    public void ReadXml(XmlReader reader) {
        var isEmpty = reader.IsEmptyElement;
        reader.ReadStartElement();
        if (isEmpty) { return; }
        if (reader.MoveToContent() == XmlNodeType.Element) {
            var elementName = reader.LocalName;
            var type = XmlSerializationManager.GetExtensionInterfaceType(elementName);
            if (type != null) {
                Value = (T)GetSerializer(type, elementName).Deserialize(reader);
            } else {
                reader.Skip();
            }
            reader.MoveToContent();
        }
        reader.ReadEndElement();
    }

    /// <summary>
    /// Writes Value as an element named as its type was registered (its custom element name or the type's name).
    /// </summary>
    public void WriteXml(XmlWriter writer) {
        if (Value == null) { return; }
        var type = Value.GetType();
        var noNamespace = new XmlSerializerNamespaces();
        noNamespace.Add("", "");
        GetSerializer(type, XmlSerializationManager.GetExtensionElementName(type)).Serialize(writer, Value, noNamespace);
    }
}
