/*
 * Wraps an XmlSerializer whose instances are shared per type and extra-type list through a static
 * cache. When CallBackOptions.EnableCallbacks is set, it runs the callback checks inherited from
 * XmlSerializationCallbackBase around that serializer. Deserialization passes the result to the
 * deserialization check. Serialization runs the before check, lets an IConditionalSerialize object
 * veto output for the current purpose, writes, then runs the after check. Options start with
 * callbacks disabled and are replaced as a whole by WithOptions or WithCallbacks.
 */
namespace IXROREN.neXt.Xml;
using System;
using System.IO;
using System.Linq;
using IXROREN.neXt.Interfaces;
using IXROREN.neXt.Interfaces.Logging;
/// <summary>
/// A callback enabled XML serializer
/// </summary>
public class XmlCallbackSerializer : IXmlSerializer {
    static ILogger logger = LogFactory.GetLogger("XML.XmlCallbackSerializer");

    static System.Xml.Serialization.XmlSerializerFactory factory = new System.Xml.Serialization.XmlSerializerFactory();
    // keyed by the type and its extra types
    static System.Collections.Concurrent.ConcurrentDictionary<string, System.Xml.Serialization.XmlSerializer> cache = new System.Collections.Concurrent.ConcurrentDictionary<string, System.Xml.Serialization.XmlSerializer>();

    /// <summary>
    /// Options for this callback serializer
    /// </summary>
    public XmlCallBackOptions CallBackOptions { get; private set; } = new XmlCallBackOptions();

    public XmlCallbackSerializer WithOptions(XmlCallBackOptions options) {
        // Null resets to default options, which leave callbacks off; GetCallbackSerializer relies
        // on this.
        if (options == null) { options = new XmlCallBackOptions(); }
        CallBackOptions = options;
        return this;
    }
    public XmlCallbackSerializer WithCallbacks() {
        // Discards any purpose or ID settings made earlier and keeps only EnableCallbacks.
        CallBackOptions = new XmlCallBackOptions().WithCallbacks();
        return this;
    }

    public XmlCallbackSerializer(Type type, Type[] extraTypes) {
        Create(type, extraTypes);
    }
    /// <summary>
    /// Skips this class's cache: every call builds through the factory.
    /// </summary>
    public override void Create(Type type) {
        m_impl = factory.CreateSerializer(type);
    }

    public override void Create(Type type, Type[] extraTypes) {
        // The key is the assembly-qualified names joined by "|", type first. Foo with extras [Bar]
        // gives "<Foo AQN>|<Bar AQN>", and the same extras in another order make a separate entry.
        var key = string.Join("|", new[] { type }.Concat(extraTypes ?? new Type[0]).Select(x => x.AssemblyQualifiedName));
        if (cache.TryGetValue(key, out var impl)) {
            m_impl = impl;
            return;
        }
        if (extraTypes != null) {
            m_impl = factory.CreateSerializer(type, extraTypes);
        } else {
            m_impl = factory.CreateSerializer(type);
        }
        // If another thread added the key first, TryAdd fails and this instance keeps its own
        // serializer.
        cache.TryAdd(key, m_impl);
    }

    public override object Deserialize(System.IO.Stream stream) {
        var retVal = m_impl.Deserialize(stream);
        if (CallBackOptions.EnableCallbacks) {
            CheckForDeserializationCallbacks(retVal, null);
        }
        return retVal;
    }

    public override object Deserialize(TextReader textReader) {
        // Only this overload logs the failure before rethrowing it.
        try {
            var retVal = m_impl.Deserialize(textReader);
            if (CallBackOptions.EnableCallbacks) {
                CheckForDeserializationCallbacks(retVal, null);
            }
            return retVal;
        }
        catch (Exception ex) {
            logger.Error(ex.ToString());
            throw;
        }
    }

    public override object Deserialize(System.Xml.XmlReader xmlReader) {
        var retVal = m_impl.Deserialize(xmlReader);
        if (CallBackOptions.EnableCallbacks) {
            CheckForDeserializationCallbacks(retVal, null);
        }
        return retVal;
    }

    public override void Serialize(TextWriter textWriter, object o) {
        if (CallBackOptions.EnableCallbacks) {
            CheckForBeforeSerializationCallbacks(o, null);
        }
        if (o is IConditionalSerialize cond) {
            // A veto returns with nothing written. The before callbacks have already run, and the
            // after callbacks are skipped.
            if (!cond.ShouldSerializeThis(CallBackOptions.XmlSerilizationPurpose)) {
                logger.Debug($"ShouldSerializeThis {o} => false");
                return;
            }
        }
        m_impl.Serialize(textWriter, o);

        if (CallBackOptions.EnableCallbacks) {
            CheckForAfterSeserializationCallbacks(o, null);
        }
    }

    public override void Serialize(System.Xml.XmlWriter xmlWriter, object o) {
        if (CallBackOptions.EnableCallbacks) {
            CheckForBeforeSerializationCallbacks(o, null);
        }
        if (o is IConditionalSerialize cond) {
            if (!cond.ShouldSerializeThis(CallBackOptions.XmlSerilizationPurpose)) {
                logger.Debug($"ShouldSerializeThis {o} => false");
                return;
            }
        }

        m_impl.Serialize(xmlWriter, o);
        if (CallBackOptions.EnableCallbacks) {
            CheckForAfterSeserializationCallbacks(o, null);
        }
    }

    public override void Serialize(System.IO.Stream stream, object o) {
        if (CallBackOptions.EnableCallbacks) {
            CheckForBeforeSerializationCallbacks(o, null);
        }
        if (o is IConditionalSerialize cond) {
            if (!cond.ShouldSerializeThis(CallBackOptions.XmlSerilizationPurpose)) {
                logger.Debug($"ShouldSerializeThis {o} => false");
                return;
            }
        }
        m_impl.Serialize(stream, o);
        if (CallBackOptions.EnableCallbacks) {
            CheckForAfterSeserializationCallbacks(o, null);
        }
    }

}
