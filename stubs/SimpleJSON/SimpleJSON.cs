// Stand-in for SimpleJSON: JSON.Parse and the JSONNode members the project reads, handed on to
// System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JsonElement? element;

        internal JSONNode(JsonElement? element)
        {
            this.element = element;
        }

        /// <summary>A missing key reads as a null string and AsInt 0.</summary>
        public JSONNode this[string key]
        {
            get
            {
                if (element is JsonElement e && e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out var value))
                {
                    return new JSONNode(value);
                }
                return new JSONNode(null);
            }
        }

        public int AsInt
        {
            get
            {
                if (element is not JsonElement e) return 0;
                if (e.ValueKind == JsonValueKind.Number) return (int)e.GetDouble();
                return e.ValueKind == JsonValueKind.String && int.TryParse(e.GetString(), out int parsed) ? parsed : 0;
            }
        }

        public static implicit operator string(JSONNode node)
        {
            if (node?.element is not JsonElement e || e.ValueKind == JsonValueKind.Null) return null;
            return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement.Clone());
    }
}
