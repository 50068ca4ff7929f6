// Replacement for LitJson (JsonMapper, JsonData), handing on to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
	public static class JsonMapper
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

		public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }

		public static T ToObject<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }

		public static JsonData ToObject(string json)
		{
			return new JsonData(JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None }));
		}
	}

	public class JsonData
	{
		readonly JToken token;

		public JsonData(JToken token) { this.token = token; }

		/// <summary>
		/// A missing key gives a JsonData wrapping null here, whereas LitJson throws
		/// KeyNotFoundException.
		/// </summary>
		public JsonData this[string prop_name] { get { return new JsonData(token[prop_name]); } }

		public ICollection<string> Keys { get { return ((JObject)token).Properties().Select(p => p.Name).ToList(); } }

		public static explicit operator int(JsonData data) { return (int)data.token; }

		public static explicit operator string(JsonData data) { return (string)data.token; }

		public override string ToString() { return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None); }
	}
}
