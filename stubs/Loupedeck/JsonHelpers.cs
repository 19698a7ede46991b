// Stand-in for the Loupedeck plugin API: its JSON helpers, on System.Text.Json. Objects are written by their
// runtime type.
namespace Loupedeck
{
    using System;
    using System.Text.Json;

    public static class JsonHelpers
    {
        public static String SerializeAnyObject(Object obj) => JsonSerializer.Serialize(obj, obj.GetType());

        public static Boolean TrySerializeAnyObject(Object obj, out String json)
        {
            try
            {
                json = SerializeAnyObject(obj);
                return true;
            }
            catch (Exception)
            {
                json = null;
                return false;
            }
        }

        public static Boolean TryDeserializeAnyObject<T>(String json, out T obj)
        {
            try
            {
                obj = JsonSerializer.Deserialize<T>(json);
                return obj != null;
            }
            catch (Exception)
            {
                obj = default;
                return false;
            }
        }
    }
}
