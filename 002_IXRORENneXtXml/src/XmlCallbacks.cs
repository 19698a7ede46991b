/*
 * Defines the serializer base shared by every wrapper and the static registry that builds the
 * wrappers. XmlSerializationManager keeps interface-to-implementation mappings, per-type sets of
 * extension types, element-name-to-type lookups and a set of global extra types. GetSerializer and
 * GetCallbackSerializer first resolve a type through the mapping. They then build the underlying
 * XmlSerializer with that type's extension types plus the global ones. Plain serializers are
 * cached per resolved type, so registration must happen before a type's serializer is first built.
 */
namespace IXROREN.neXt.Xml;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using IXROREN.neXt.Interfaces;

/// <summary>
/// Base class for all serializer implementations
/// </summary>
public abstract class IXmlSerializer : XmlSerializationCallbackBase {
    public abstract void Create(Type type);
    public abstract void Create(Type type, Type[] extraTypes);

    public abstract object Deserialize(XmlReader xmlReader);
    public abstract object Deserialize(TextReader textReader);
    public abstract object Deserialize(Stream stream);

    public abstract void Serialize(TextWriter textWriter, object o);
    public abstract void Serialize(XmlWriter xmlWriter, object o);
    public abstract void Serialize(Stream stream, object o);

    // handlers go straight to the inner serializer, which callback serializers of the same types share
    public event XmlAttributeEventHandler UnknownAttribute { add => m_impl.UnknownAttribute += value; remove => m_impl.UnknownAttribute -= value; }
    public event XmlElementEventHandler UnknownElement { add => m_impl.UnknownElement += value; remove => m_impl.UnknownElement -= value; }

    /// <summary>
    /// The wrapped serializer, which each subclass sets in its constructor or Create. The event
    /// accessors above dereference it, so it must be set first.
    /// </summary>
    protected System.Xml.Serialization.XmlSerializer m_impl { get; set; }

    public IXmlSerializer() { }
}

public static class XmlSerializationManager {
    static IXROREN.neXt.Interfaces.Logging.ILogger logger = IXROREN.neXt.Interfaces.Logging.LogFactory.GetLogger("XML.XmlSerializationManager");
    /// <summary>
    /// Maps an interface type to its implementation type. Filled by RegisterInterfaceType and read
    /// by GetImplementationType and both serializer getters; unlike the other registries, a plain
    /// Dictionary.
    /// </summary>
    static System.Collections.Generic.Dictionary<Type, Type> _serializers = new System.Collections.Generic.Dictionary<Type, Type>();
    /// <summary>
    /// Per type, the implementation types registered for it with RegisterExtensionType. They are
    /// passed as extra types when that type's serializer is built.
    /// </summary>
    static System.Collections.Concurrent.ConcurrentDictionary<Type, HashSet<Type>> _extraTypes = new System.Collections.Concurrent.ConcurrentDictionary<Type, HashSet<Type>>();
    /// <summary>
    /// Maps element names to implementation types, under both the type's own Name and any custom
    /// name. XmlAnyObject reads and writes through it.
    /// </summary>
    static System.Collections.Concurrent.ConcurrentDictionary<string, Type> _extensionInterfaceTypes = new System.Collections.Concurrent.ConcurrentDictionary<string, Type>();
    /// <summary>
    /// Plain serializers cached per resolved type by GetSerializer when allowCache is true.
    /// </summary>
    static System.Collections.Concurrent.ConcurrentDictionary<Type, IXmlSerializer> _staticSerializer = new System.Collections.Concurrent.ConcurrentDictionary<Type, IXmlSerializer>();

    public static string LastError = string.Empty;


    static System.Xml.Serialization.XmlSerializerFactory factory = new System.Xml.Serialization.XmlSerializerFactory();

    public static void RegisterExtraType(Type t) {
        _registeredExtraTypes.Add(t);
    }
    public static void RegisterExtraType(System.Collections.Generic.List<Type> t) {
        t.ForEach(x => RegisterExtraType(x));
    }
    public static void RegisterExtraType(Type[] t) {
        Array.ForEach(t, x => RegisterExtraType(x));
    }
    public static void RegisterInterfaceType(Type interfaceType, Type implementationType) {
        _serializers[interfaceType] = implementationType;
    }

    /// <summary>
    /// Extra types added to every serializer built afterwards, whatever its root type.
    /// </summary>
    static System.Collections.Generic.HashSet<System.Type> _registeredExtraTypes = new System.Collections.Generic.HashSet<System.Type>();

    public static Type GetExtensionInterfaceType(string interfaceType) {
        if (_extensionInterfaceTypes.TryGetValue(interfaceType, out Type t)) {
            return t;
        }
        logger.Warn($"GetExtensionInterfaceType {interfaceType} : not found!");
        return null;
    }
    internal static string GetExtensionElementName(Type implementationType) {
        // Prefers a key that maps to the type but differs from its Name, i.e. a custom element
        // name. With several such names any one may be returned; with none, the Name is used.
        return _extensionInterfaceTypes.Where(x => x.Value == implementationType && x.Key != implementationType.Name).Select(x => x.Key).FirstOrDefault() ?? implementationType.Name;
    }
    public static void RegisterExtensionType(Type interfaceType, Type implementationType, string customElementName = null) {
        if (!_extraTypes.ContainsKey(interfaceType)) {
            _extraTypes[interfaceType] = new HashSet<System.Type>();
        }
        // When two implementations share a Name, the later registration wins this lookup.
        _extensionInterfaceTypes[implementationType.Name] = implementationType;
        _extraTypes[interfaceType].Add(implementationType);
        if (!string.IsNullOrEmpty(customElementName)) {
            _extensionInterfaceTypes[customElementName] = implementationType;
        }
    }

    /// <summary>
    /// Only maps the names; the type joins no extra-type set, so serializers don't learn it from
    /// this call.
    /// </summary>
    public static void RegisterExtensionType(string interfaceType, Type implementationType) {
        _extensionInterfaceTypes[implementationType.Name] = implementationType;
        _extensionInterfaceTypes[interfaceType] = implementationType;
    }

    /// <summary>
    /// Registers one level only: a class with a string Name and a List&lt;Foo&gt; Items adds the
    /// class, string and List&lt;Foo&gt;, but not Foo.
    /// </summary>
    public static void TraverseRegisterType(Type t) {
        var props = t.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        RegisterExtraType(t);
        foreach (var prop in props) {
            RegisterExtraType(prop.PropertyType);
        }
    }

    /// <summary>
    /// Get Implementation type for an XML serializable type
    /// </summary>
    /// <param name="t">The type to be serializable</param>
    /// <returns>An implementation type</returns>
    public static Type GetImplementationType(Type t) {
        if (_serializers.ContainsKey(t)) {
            return _serializers[t];
        }
        return t;
    }

    /// <summary>
    /// Creates a modifyable serializer instance
    /// </summary>
    /// <param name="t">The type of the object to be serialized</param>
    /// <param name="allowCache">Allow reusing an instance of an IXmlSerializer </param>
    /// <returns>The serializer</returns>

    public static IXmlSerializer GetSerializer(this Type t, bool allowCache = true) {
        if (t == null) { return null; }
        if (_serializers.ContainsKey(t)) { t = _serializers[t]; }
        if (allowCache) {
            // A cache hit returns the shared instance, whose extra types are those known when it
            // was first built.
            if (_staticSerializer.ContainsKey(t)) { return _staticSerializer[t]; }
        }
        if (!_extraTypes.TryGetValue(t, out var extraTypes)) {
            extraTypes = new System.Collections.Generic.HashSet<Type>();
        }
        System.Xml.Serialization.XmlSerializer impl = null;
        if (extraTypes != null) {
            // E.g. root Shape with extension Circle and global extra Point is built with [Circle,
            // Point].
            impl = factory.CreateSerializer(t, extraTypes.Union(_registeredExtraTypes).ToArray());
        } else {
            impl = factory.CreateSerializer(t);
        }
        if (impl == null) { throw new InvalidCastException(t.Name); }
        // Unknown nodes and elements met while reading are logged as warnings.
        impl.UnknownNode += Impl_UnknownNode;
        impl.UnknownElement += Impl_UnknownElement;
        var retVal = new XmlPlainSerializer(impl);
        if (allowCache) {
            _staticSerializer[t] = retVal;
        }
        return retVal;
    }

    /// <summary>
    /// Creates a callback enabled serializer instance
    /// </summary>
    /// <param name="t">The type of the object to be serialized</param>
    /// <returns>The serializer</returns>
    public static XmlCallbackSerializer GetCallbackSerializer(this Type t) {
        if (t == null) { return null; }
        if (_serializers.ContainsKey(t)) { t = _serializers[t]; }
        if (!_extraTypes.TryGetValue(t, out var extraTypes)) {
            extraTypes = new System.Collections.Generic.HashSet<Type>();
        }
        // Builds a new wrapper on every call and doesn't store it in _staticSerializer. Its inner
        // XmlSerializer comes from XmlCallbackSerializer's own cache and has no unknown-node
        // logging attached.
        var retVal = new XmlCallbackSerializer(t, extraTypes.Union(_registeredExtraTypes).ToArray());
        // Leaves the wrapper with default options, so callbacks stay off until the caller sets
        // them.
        retVal = retVal.WithOptions(null);
        return retVal;
    }


    private static void Impl_UnknownNode(object sender, XmlNodeEventArgs e) {
        logger.Warn($"Unknown Node {e.LocalName} {e.Name} for {e.ObjectBeingDeserialized}");
        logger.Warn(e.Text);
    }

    private static void Impl_UnknownElement(object sender, XmlElementEventArgs e) {
        logger.Warn($"Unknown Element {e.Element.LocalName} {e.Element.Name} for {e.ObjectBeingDeserialized}");
        logger.Warn(e.Element.OuterXml);
    }

    public static IXmlSerializer GetSerializer(this object t) {
        return t.GetType().GetSerializer();
    }

    public static IXmlSerializer GetSerializer<T>() {
        return typeof(T).GetSerializer();
    }


    /// <summary>
    /// Load an T from stream
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="stream">Inputstream</param> 
    /// <param name="closeStream">should stram be closed (default:true)</param>
    /// <returns>instance of T</returns>
    public static T LoadObject<T>(System.IO.Stream stream, bool closeStream = true) where T : class
    {
        try {
            if (stream == null) {
                // No stream gives a new instance of the mapped implementation type, which needs a
                // public parameterless constructor.
                return (T)Activator.CreateInstance(GetImplementationType(typeof(T)));
            }
            var serializer = typeof(T).GetSerializer();
            // Detects a byte-order mark and otherwise reads UTF-8. leaveOpen is the inverse of
            // closeStream, so disposing the reader closes the stream only when asked.
            using (var reader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8, true, 1024, !closeStream)) {
                var retVal = (T)serializer.Deserialize(reader);
                // Objects implementing IXmlAfterLoading get OnAfterLoading after deserialization
                // and its callbacks.
                if (retVal is IXmlAfterLoading i) { i.OnAfterLoading(); }
                if (closeStream) { stream.Close(); }
                return retVal;
            }
        }
        catch (Exception ex) {
            logger.Warn(ex.ToString());
            // A failure is logged and answered with a fresh instance, or with null when even that
            // can't be created.
            try { return (T)Activator.CreateInstance(GetImplementationType(typeof(T))); }
            catch (Exception ex2) { logger.Warn(ex2.ToString()); }
            return default(T);
        }
    }

    public static void RegisterExtraType<T>() {
        RegisterExtraType(typeof(T));
    }
}
