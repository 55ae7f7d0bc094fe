/*
 * Converts between objects and JSON text with DataContractJsonSerializer, using UTF-8 for the
 * bytes in both directions. The output has the serializer's escaped slashes turned back into plain
 * ones.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace SmaPri.Server.WebApi.Helper
{
    public class JsonHelper
    {
        public T JsonToObject<T>(string json)
        {
            T result;

            var serializer = new DataContractJsonSerializer(typeof(T));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                // Malformed JSON, or JSON whose shape does not fit T, makes ReadObject throw a
                // SerializationException.
                result = (T)serializer.ReadObject(ms);
            }

            return result;
        }

        public string ObjectToJson<T>(T obj)
        {
            string result;

            using (var ms = new MemoryStream())
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                serializer.WriteObject(ms, obj);

                result = Encoding.UTF8.GetString(ms.ToArray());
                // DataContractJsonSerializer writes "/" as "\/"; the replacement gives "a/b"
                // instead of "a\/b", and both decode to the same JSON string.
                result = UnEscape(result);
            }

            return result;
        }


        private string UnEscape(string escape)
        {
            return escape.Replace(@"\/", "/");
        }
    }
}
