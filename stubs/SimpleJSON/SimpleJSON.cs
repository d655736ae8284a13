// Small working replacement for the SimpleJSON library, over System.Text.Json: parse, index by key
// or position, Count, conversions, JSON text, and an object's members as key/value pairs.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonNode.Parse(text));
    }

    public class JSONNode : IEnumerable<KeyValuePair<string, JSONNode>>
    {
        // null for a key or index that is missing: such a node counts 0 and reads as null.
        readonly JsonNode node;
        public JSONNode(JsonNode node) { this.node = node; }

        public JSONNode this[string key] => new JSONNode(node is JsonObject o && o.TryGetPropertyValue(key, out var v) ? v : null);
        public JSONNode this[int index] => new JSONNode(node is JsonArray a && index >= 0 && index < a.Count ? a[index] : null);
        public int Count => node is JsonObject o ? o.Count : node is JsonArray a ? a.Count : 0;

        public string Value => node == null ? null : node is JsonValue v && v.TryGetValue(out string s) ? s : node.ToJsonString();

        public static implicit operator string(JSONNode n) => n?.Value;
        public static implicit operator int(JSONNode n) => int.TryParse(n?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out var i) ? i : 0;
        public static implicit operator float(JSONNode n) => float.TryParse(n?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out var f) ? f : 0;
        public static implicit operator double(JSONNode n) => double.TryParse(n?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : 0;
        public static implicit operator bool(JSONNode n) => bool.TryParse(n?.Value, out var b) && b;

        public override string ToString() => node == null ? "" : node.ToJsonString();

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            if (node is JsonObject o)
                foreach (var member in o) yield return new KeyValuePair<string, JSONNode>(member.Key, new JSONNode(member.Value));
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
