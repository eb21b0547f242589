// Stands in for the MiniJSON parser (MiniJSONV variant) over Newtonsoft.Json: objects become
// Dictionary<string, object>, arrays List<object>, leaves long/double/bool/string; bad text gives null.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSONV
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				return ToPlain(JsonConvert.DeserializeObject<JToken>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }));
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToPlain(JToken token)
		{
			if (token is JObject obj)
				return obj.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
			if (token is JArray array)
				return array.Select(ToPlain).ToList();
			return ((JValue)token)?.Value;
		}
	}
}
