// Stand-in for UnityEngine.JsonUtility: FromJson over public fields (nested arrays and lists of
// [Serializable] classes, enums as numbers), handed on to System.Text.Json.
using System.Text.Json;

namespace UnityEngine {
	public static class JsonUtility {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions {
			IncludeFields = true,
			AllowTrailingCommas = true,
			ReadCommentHandling = JsonCommentHandling.Skip
		};

		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}
}
