/*
 * Three recursive walks over an object graph through its public instance properties: one calls the
 * before-serialization callback, one the after-serialization callback and one the deserialization
 * callback on each object they reach. Each callback gets this provider as sender and the object
 * that holds it as parent; collection items get the object that owns the collection. The walks
 * share one thread-static visited set, which a call with no parent starts afresh, so each object
 * is handled once per walk even when the graph has cycles. A walk descends into a property only
 * when the property's declared type is a collection or one of the callback or marker interfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Collections;
using IXROREN.neXt.Interfaces;

namespace IXROREN.neXt.Xml
{
    /// <summary>
    /// Base class for XML Serialization callback provider
    /// </summary>
    public class XmlSerializationCallbackBase
    {
        // one walk at a time on each thread: a cached serializer is shared between threads
        [ThreadStatic] static HashSet<object> alreadyVisited;

        /// <summary>
        /// Check for before serialization callbacks and call them if required
        /// </summary>
        /// <param name="deserializedObject"></param>
        protected void CheckForBeforeSerializationCallbacks(object deserializedObject, object parent = null)
        {
            // A null root, a null item or a null property value ends that branch.
            if(deserializedObject == null)
            {
                return;
            }

            // Only a top-level call passes no parent; recursive calls always pass the current
            // non-null object, so they keep adding to the same set. The first call on a thread
            // must be top-level, because the set stays null there until one is.
            if(parent == null)
            {
                alreadyVisited = new HashSet<object>();
            }

            // HashSet uses each object's Equals and GetHashCode, so two distinct objects that an
            // override makes equal count as one, and only the first gets its callback.
            if (alreadyVisited.Contains(deserializedObject))
            {
                return;
            }

            // The callback runs before the object's properties are walked, so a parent's callback
            // always comes before its children's.
            if (deserializedObject is IXmlBeforeSerializationCallBack)
            {
                ((IXmlBeforeSerializationCallBack)(deserializedObject)).OnBeforeSerializing(this, parent);
            }

            // The object is marked only after its callback, so a callback that begins a new
            // top-level walk on the same thread replaces the set this walk is using.
            alreadyVisited.Add(deserializedObject);

            foreach (PropertyInfo prop in deserializedObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // String is excluded because it implements IEnumerable and would otherwise be
                // walked char by char; primitives, enums and Type hold nothing to visit.
                if (prop.PropertyType.IsPrimitive || prop.PropertyType.IsEnum || prop.PropertyType == typeof(string) || prop.PropertyType == typeof(Type))
                {
                    continue;
                }

                var allInterfaces = prop.PropertyType.GetInterfaces().ToList();

                // GetInterfaces on an interface type does not include the type itself; a property
                // declared as IXmlAnyObject, for example, has no other interfaces and would be
                // skipped without this line.
                if (prop.PropertyType.IsInterface)
                {
                    allInterfaces.Add(prop.PropertyType);
                }

                // The check uses the declared type only, so a property declared as object or as a
                // plain class is not walked even when its value implements a callback.
                if (allInterfaces.Contains(typeof(IEnumerable)) || allInterfaces.Contains(typeof(IXmlBeforeSerializationCallBack)) || allInterfaces.Contains(typeof(System.Xml.Serialization.IXmlSerializable)) || allInterfaces.Contains(typeof(IXmlAnyObject)))
                {
                    // Only this walk honours XmlIgnore; the after and deserialization walks visit
                    // such properties as well.
                    if (prop.IsDefined(typeof(System.Xml.Serialization.XmlIgnoreAttribute)))
                    {
                        continue;
                    }
                    object value = null;
                    // Indexers show up in GetProperties too, and GetValue without index arguments
                    // throws for them; the catch skips those and any getter that throws.
                    try
                    {
                        value = prop.GetValue(deserializedObject);
                    }
                    catch
                    {
                        continue;
                    }

                    IEnumerable asEnumerable = value as IEnumerable;

                    // Every item is walked whatever its type, with this object, not the
                    // collection, passed as the parent.
                    if (asEnumerable != null)
                    {
                        foreach (object item in asEnumerable)
                        {
                            CheckForBeforeSerializationCallbacks(item, deserializedObject);
                        }
                    }
                    else
                    {
                        CheckForBeforeSerializationCallbacks(value, deserializedObject);
                    }
                }
            }
        }

        /// <summary>
        /// Check for after serialization callbacks and call them if required
        /// </summary>
        /// <param name="deserializedObject"></param>
        protected void CheckForAfterSeserializationCallbacks(object deserializedObject, object parent = null)
        {
            if (deserializedObject == null)
            {
                return;
            }

            if (parent == null)
            {
                alreadyVisited = new HashSet<object>();
            }

            if (alreadyVisited.Contains(deserializedObject))
            {
                return;
            }

            if (deserializedObject is IXmlAfterSerializationCallBack)
            {
                ((IXmlAfterSerializationCallBack)(deserializedObject)).OnAfterSerializing(this, parent);
            }

            alreadyVisited.Add(deserializedObject);

            foreach (PropertyInfo prop in deserializedObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Unlike the before walk, this walk skips interface-typed properties altogether
                // and does not descend for IXmlSerializable.
                if (prop.PropertyType.IsInterface || prop.PropertyType.IsPrimitive || prop.PropertyType.IsEnum || prop.PropertyType == typeof(string) || prop.PropertyType == typeof(Type))
                {
                    continue;
                }

                var allInterfaces = prop.PropertyType.GetInterfaces();

                // A property typed as an IXmlAfterSerializationCallBack class is walked; a class
                // implementing only IXmlBeforeSerializationCallBack is not.
                if (allInterfaces.Contains(typeof(IEnumerable)) || allInterfaces.Contains(typeof(IXmlAfterSerializationCallBack)) || allInterfaces.Contains(typeof(IXmlAnyObject)))
                {
                    object value = null;
                    try
                    {
                        value = prop.GetValue(deserializedObject);
                    }
                    catch
                    {
                        continue;
                    }
                
                    IEnumerable asEnumerable = value as IEnumerable;

                    if (asEnumerable != null)
                    {
                        foreach (object item in asEnumerable)
                        {
                            CheckForAfterSeserializationCallbacks(item, deserializedObject);
                        }
                    }
                    else
                    {
                        CheckForAfterSeserializationCallbacks(value, deserializedObject);
                    }
                }
            }
        }

        /// <summary>
        /// Check for deserialization callbacks and call them if required
        /// </summary>
        /// <param name="deserializedObject"></param>
        protected void CheckForDeserializationCallbacks(object deserializedObject, object parent = null)
        {
            if (deserializedObject == null)
            {
                return;
            }

            if (parent == null)
            {
                alreadyVisited = new HashSet<object>();
            }

            if (alreadyVisited.Contains(deserializedObject))
            {
                return;
            }

            // The deserialization callback of an object runs before those of its children, so a
            // child's OnDeserialized sees a parent whose own OnDeserialized has already run.
            if (deserializedObject is IXmlDeserializationCallBack)
            {
                ((IXmlDeserializationCallBack)(deserializedObject)).OnDeserialized(this, parent);
            }

            alreadyVisited.Add(deserializedObject);

            foreach (PropertyInfo prop in deserializedObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (prop.PropertyType.IsInterface || prop.PropertyType.IsPrimitive || prop.PropertyType.IsEnum || prop.PropertyType == typeof(string) || prop.PropertyType == typeof(Type))
                {
                    continue;
                }

                var allInterfaces = prop.PropertyType.GetInterfaces();

                // Types are chosen the same way as in the after walk: collections, this callback
                // type and IXmlAnyObject, with interface-typed properties excluded.
                if (allInterfaces.Contains(typeof(IEnumerable)) || allInterfaces.Contains(typeof(IXmlDeserializationCallBack))  || allInterfaces.Contains(typeof(IXmlAnyObject)))
                {
                    object value = null;
                    try
                    {
                        value = prop.GetValue(deserializedObject);
                    }
                    catch
                    {
                        continue;
                    }
                
                    IEnumerable asEnumerable = value as IEnumerable;

                    if (asEnumerable != null)
                    {
                        foreach (object item in asEnumerable)
                        {
                            CheckForDeserializationCallbacks(item, deserializedObject);
                        }
                    }
                    else
                    {
                        CheckForDeserializationCallbacks(value, deserializedObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Interface for Xml after serialization callbacks
    /// </summary>
    public interface IXmlAfterSerializationCallBack
    {
        /// <summary>
        /// called after the object was serialized
        /// </summary>
        /// <param name="sender">the serializer</param>
        /// <param name="parent">the parent object</param>
        void OnAfterSerializing(object sender, object parent);
    }

    /// <summary>
    /// Interface for Xml  before serialization callbacks
    /// </summary>
    public interface IXmlBeforeSerializationCallBack
    {
        /// <summary>
        /// called before the object is serialized
        /// </summary>
        /// <param name="sender">the serializer</param>
        /// <param name="parent">the parent object</param>
        void OnBeforeSerializing(object sender, object parent);
    }

    /// <summary>
    /// Interface for Xml deserialization callbacks
    /// </summary>
    public interface IXmlDeserializationCallBack
    {
        /// <summary>
        /// called after the object was deserialized
        /// </summary>
        /// <param name="sender">the serializer</param>
        /// <param name="parent">the parent object</param>
        void OnDeserialized(object sender, object parent);
    }
}
