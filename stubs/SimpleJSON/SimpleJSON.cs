// Stand-in for SimpleJSON: a read-only JSON tree whose parsing is handed on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        JsonElement e;

        public static JSONNode Parse(string json) { return Wrap(JsonDocument.Parse(json).RootElement); }

        static JSONNode Wrap(JsonElement e)
        {
            JSONNode n = e.ValueKind == JsonValueKind.Array ? new JSONArray() : new JSONNode();
            n.e = e;
            return n;
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement v;
                return Wrap(e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out v) ? v : default);
            }
        }

        public JSONNode this[int index] { get { return Wrap(e[index]); } }

        public int Count { get { return e.ValueKind == JsonValueKind.Array ? e.GetArrayLength() : 0; } }

        /// <summary>
        /// Strings unquoted, other values as their JSON text; a missing key gives "".
        /// </summary>
        public string Value
        {
            get { return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Undefined ? "" : e.GetRawText(); }
        }

        public int AsInt
        {
            get
            {
                double d;
                double.TryParse(Value, out d);
                return (int)d;
            }
        }
    }

    public class JSONArray : JSONNode { }
}
