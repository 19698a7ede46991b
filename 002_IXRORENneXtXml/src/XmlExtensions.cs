using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml;
using IXROREN.neXt.Interfaces;
using IXROREN.neXt.Interfaces.Logging;
using System.IO;

namespace IXROREN.neXt.Xml
{
    /// <summary>
    /// Helper class for XML handling
    /// </summary>
    public static partial class XmlExtensions
    {
        static ILogger _xmlLogger = LogFactory.GetLogger("XML.Serialization");

        private static XElement Normalize(XElement element)
        {
            if (element.HasElements)
            {
                return new XElement(element.Name, 
                    element.Attributes().OrderBy(a => a.Name.ToString()), 
                    element.Elements().OrderBy(a => a.Name.ToString()).Select(e => Normalize(e)));
            }
            if (element.IsEmpty)
            {
                return new XElement(element.Name,
                    element.Attributes().OrderBy(a => a.Name.ToString()));
            }

            return new XElement(element.Name,
                    element.Attributes().OrderBy(a => a.Name.ToString()),
                    element.Value);
        }

        /// <summary>
        /// Check if the object values of both objects are Xml equal
        /// same xml means same 
        /// </summary>
        /// <param name="left">left object</param>
        /// <param name="right">right obect</param>
        /// <returns>true if the have the same Xml output</returns>
        public static bool IsXmlObjectEqual(this object left, object right)
        {
            if(left == null || right == null)
            {
                return false;
            }

            return XNode.DeepEquals(Normalize(XDocument.Parse(left.SerializeObject(XmlSerilizationPurpose.Normal)).Root), Normalize(XDocument.Parse(right.SerializeObject(XmlSerilizationPurpose.Normal)).Root));
        }

        /// <summary>
        /// Check if elements are Xml equal, e.g. have the same elements and attributes, order is not relevant
        /// </summary>
        /// <param name="left">left object as xml string</param>
        /// <param name="right">right obect as xml string</param>
        /// <returns>true if the have the same Xml output</returns>
        public static bool IsXmlEqual(this string left, string right)
        {
            if (left == null || right == null)
            {
                return false;
            }

            return XNode.DeepEquals(Normalize(XDocument.Parse(left).Root), Normalize(XDocument.Parse(right).Root));
        }

        /// <summary>
        /// Check if elements are deeply equal
        /// </summary>
        /// <param name="left">left element</param>
        /// <param name="right">right element</param>
        /// <returns>true if the have the same Xml output</returns>
        public static bool IsXmlEqual(this XElement left, XElement right)
        {
            return XNode.DeepEquals(left, right);
        }

        /// <summary>
        /// Get the xml representation of the object, the object will be serialized using the actual XMLSerializationManagers settings
        /// </summary>
        /// <param name="element">the element to convert</param>
        /// <returns>the xml fragment of the object</returns>
        public static string NormalizedXML(this object element)
        {
            return Normalize(XDocument.Parse(element.SerializeObject(XmlSerilizationPurpose.Normal)).Root).ToString(SaveOptions.DisableFormatting | SaveOptions.OmitDuplicateNamespaces).Replace("xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" ","");
        }
        
        /// <summary>
        /// Get the xml representation of the object, the object will be serialized using the actual XMLSerializationManagers settings
        /// </summary>
        /// <param name="element">the element to convert</param>
        /// <returns>the xml fragment of the object</returns>
        public static XElement GetXElement(this object element)
        {
            if(element == null)
            {
                return null;
            }
            return Normalize(XDocument.Parse(element.SerializeObject(XmlSerilizationPurpose.Normal)).Root);
        }

        /// <summary>
        /// Deserializes an object
        /// </summary>
        /// <typeparam name="T">Type of the object</typeparam>
        /// <param name="toDeserialize">text to deserialize</param>
        /// <param name="extraTypes"></param>
        /// <returns>deserialized object</returns>
        public static T DeserializeObject<T>(this String toDeserialize, Type[] extraTypes = null)
        {
            try
            {
                if (string.IsNullOrEmpty(toDeserialize))
                {
                    return default(T);
                }

                
                IXmlSerializer ser = extraTypes == null ? XmlSerializationManager.GetSerializer(typeof(T), true) : new XmlCallbackSerializer(typeof(T), extraTypes).WithCallbacks();

                using (StringReader sr = new StringReader(toDeserialize))
                {
                    return (T)ser.Deserialize(sr);
                }

            }
            catch (Exception ex)
            {
                XmlSerializationManager.LastError = ex.Message;
                _xmlLogger.Warn("Source {0}", toDeserialize);
                _xmlLogger.Warn("XmlError: {0}", ex.ToString());
                return default(T);
            }
        }

        /// <summary>
        /// Deserializes an object
        /// </summary>
        /// <param name="toDeserialize">string containing the xml</param>
        /// <param name="targetType">type</param>
        /// <param name="extraTypes"></param>
        /// <returns>deserialized object</returns>
        public static Object DeserializeObject(this String toDeserialize, Type targetType, Type[] extraTypes = null)
        {
            try
            {
                IXmlSerializer ser = extraTypes == null ? XmlSerializationManager.GetSerializer(targetType, true) : new XmlCallbackSerializer(targetType, extraTypes).WithCallbacks();

                using (StringReader sr = new StringReader(toDeserialize))
                {
                    return ser.Deserialize(sr);
                }

            }
            catch (Exception ex)
            {
                XmlSerializationManager.LastError = ex.Message;
                _xmlLogger.Warn("Source {0}", toDeserialize);
                _xmlLogger.Warn("XmlError: {0}", ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Serialize an object and return the serialized object as a string
        /// </summary>
        /// <param name="toSerialize">object to serialize, must be serializable, e.g. implements ISerializable</param>
        /// <returns>a string representing the serialized object</returns>
        public static String SerializeObject(this Object toSerialize, XmlSerilizationPurpose purpose)
        {
            return SerializeObject(toSerialize, (Type[])null, purpose);
        }

        /// <summary>
        /// Serialize an object and return the serialized object as a string
        /// </summary>
        /// <param name="toSerialize">object to serialize, must be serializable, e.g. implements ISerializable</param>
        /// <returns>a string representing the serialized object</returns>
        public static String SerializeObject<T>(this Object toSerialize, XmlSerilizationPurpose purpose)
        {
            try
            {
                XmlCallbackSerializer ser = XmlSerializationManager.GetCallbackSerializer(typeof(T)).WithOptions(new XmlCallBackOptions(purpose));
                return Serialize(ser, toSerialize);
            }
            catch (Exception ex)
            {
                _xmlLogger.Error("XmlError: {0}", ex.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Serialize an object as its own type and return the serialized object as a string
        /// </summary>
        /// <param name="toSerialize">object to serialize, must be serializable, e.g. implements ISerializable</param>
        /// <param name="extraTypes">types the serializer has to know beside the object's type; null takes the registered ones</param>
        /// <returns>a string representing the serialized object</returns>
        public static String SerializeObject(this Object toSerialize, Type[] extraTypes, XmlSerilizationPurpose purpose)
        {
            try
            {
                Type type = toSerialize.GetType();
                XmlCallbackSerializer ser = extraTypes == null ? XmlSerializationManager.GetCallbackSerializer(type) : new XmlCallbackSerializer(type, extraTypes);
                return Serialize(ser.WithOptions(new XmlCallBackOptions(purpose)), toSerialize);
            }
            catch (Exception ex)
            {
                _xmlLogger.Error("XmlError: {0}", ex.ToString());
                return string.Empty;
            }
        }

        private static String Serialize(XmlCallbackSerializer ser, Object toSerialize)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlWriter xmlWriter = XmlWriter.Create(memoryStream, new XmlWriterSettings
                {
                    Encoding = new UTF8Encoding(false),
                    Indent = true,
                    NewLineOnAttributes = false,
                    NamespaceHandling = NamespaceHandling.OmitDuplicates,
                    Async = false,
                    OmitXmlDeclaration = true,
                });

                using (xmlWriter)
                {
                    ser.Serialize(xmlWriter, toSerialize);
                }
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }
    }
}
