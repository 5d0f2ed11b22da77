// Stand-in for fastJSON, which no registry serves: it hands the work to System.Text.Json, with
// public fields and properties by their names.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace fastJSON
{
    public class JSONParameters
    {
        public bool UseExtensions = true;
        public bool SerializeNullValues = true;
    }

    public static class JSON
    {
        static JsonSerializerOptions Options(JSONParameters p)
        {
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                PropertyNameCaseInsensitive = true,
                DefaultIgnoreCondition = p.SerializeNullValues ? JsonIgnoreCondition.Never : JsonIgnoreCondition.WhenWritingNull,
            };
        }

        public static string ToJSON(object obj, JSONParameters param)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), Options(param));
        }

        public static T ToObject<T>(string json, JSONParameters param)
        {
            return JsonSerializer.Deserialize<T>(json, Options(param));
        }
    }
}
