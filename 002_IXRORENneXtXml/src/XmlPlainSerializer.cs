/*
 * Wraps a single XmlSerializer with no options. Every Deserialize overload runs the inherited
 * deserialization callbacks on its result. Serialize writes the object directly, with no before or
 * after callbacks and no IConditionalSerialize check.
 */
namespace IXROREN.neXt.Xml;

using System;

/// <summary>
/// A simple IXmlSerializer implementation using XmlSerializer
/// </summary>
public class XmlPlainSerializer : IXmlSerializer {
    public XmlPlainSerializer(System.Xml.Serialization.XmlSerializer impl) {
        m_impl = impl;
    }
    public override void Create(Type type) {
        // Builds a fresh XmlSerializer outside the manager's cache and replaces the wrapped one.
        // The replacement has none of the unknown-node logging that GetSerializer attaches, and on
        // a cached wrapper the change reaches every caller sharing it.
        m_impl = new System.Xml.Serialization.XmlSerializer(type);
    }

    public override void Create(Type type, Type[] extraTypes) {
        m_impl = new System.Xml.Serialization.XmlSerializer(type, extraTypes);
    }

    public override object Deserialize(System.IO.Stream stream) {
        var retVal = m_impl.Deserialize(stream);
        CheckForDeserializationCallbacks(retVal, null);
        return retVal;
    }

    public override object Deserialize(System.IO.TextReader textReader) {
        var retVal = m_impl.Deserialize(textReader);
        CheckForDeserializationCallbacks(retVal, null);
        return retVal;
    }

    public override object Deserialize(System.Xml.XmlReader xmlReader) {
        var retVal = m_impl.Deserialize(xmlReader);
        CheckForDeserializationCallbacks(retVal, null);
        return retVal;
    }

    public override void Serialize(System.IO.Stream stream, object o) {
        m_impl.Serialize(stream, o);
    }

    public override void Serialize(System.Xml.XmlWriter xmlWriter, object o) {
        m_impl.Serialize(xmlWriter, o);
    }

    public override void Serialize(System.IO.TextWriter textWriter, object o) {
        m_impl.Serialize(textWriter, o);
    }
}
