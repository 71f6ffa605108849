// Stand-in for the SimpleJSON plug-in: JSON.Parse and JSONNode, handing the parsing on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Parses JSON text (Newtonsoft.Json; strings are kept as written, not read as dates).
        /// Malformed text throws Newtonsoft's JsonReaderException.</summary>
        public static JSONNode Parse(string aJSON)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(aJSON ?? "")))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                JToken token = JToken.ReadFrom(reader);
                return new JSONNode(token);
            }
        }
    }

    /// <summary>A node of parsed JSON. A missing key or index gives a node that reads as
    /// null / "" / 0 / false with Count 0; nothing here throws on a missing member.</summary>
    public class JSONNode
    {
        /// <summary>
        /// One class stands for every kind of value in this stub, while SimpleJSON derives
        /// JSONObject and JSONArray from JSONNode.
        /// </summary>
        private readonly JToken token; // null: missing

        internal JSONNode(JToken token) { this.token = token; }

        private static readonly JSONNode Missing = new JSONNode(null);

        private bool IsNull { get { return token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined; } }

        /// <summary>
        /// This indexer can only be read in this stub, while SimpleJSON's object and array nodes
        /// can also be assigned through their indexers to add or replace a member.
        /// </summary>
        public JSONNode this[string aKey]
        {
            get
            {
                JObject obj = token as JObject;
                if (obj == null || aKey == null) return Missing;
                JToken value;
                return obj.TryGetValue(aKey, out value) ? new JSONNode(value) : Missing;
            }
        }

        /// <summary>On an array the element; on an object the value of the i-th property.</summary>
        public JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0) return Missing;
                JArray array = token as JArray;
                if (array != null) return aIndex < array.Count ? new JSONNode(array[aIndex]) : Missing;
                JObject obj = token as JObject;
                if (obj != null)
                {
                    int i = 0;
                    foreach (JProperty property in obj.Properties())
                    {
                        if (i++ == aIndex) return new JSONNode(property.Value);
                    }
                }
                return Missing;
            }
        }

        public int Count
        {
            get
            {
                if (token is JArray) return ((JArray)token).Count;
                if (token is JObject) return ((JObject)token).Count;
                return 0;
            }
        }

        /// <summary>The string form: strings as they are, numbers in invariant culture,
        /// "true"/"false", "" for null, missing, objects and arrays.</summary>
        public string Value
        {
            get
            {
                if (IsNull) return "";
                JValue value = token as JValue;
                if (value == null) return "";
                switch (value.Type)
                {
                    case JTokenType.Boolean: return (bool)value.Value ? "true" : "false";
                    case JTokenType.Float: return Convert.ToDouble(value.Value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
                    default: return Convert.ToString(value.Value, CultureInfo.InvariantCulture) ?? "";
                }
            }
        }

        /// <summary>Objects: property name and value; arrays: "" and each element.</summary>
        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            JObject obj = token as JObject;
            if (obj != null)
            {
                foreach (JProperty property in obj.Properties())
                    yield return new KeyValuePair<string, JSONNode>(property.Name, new JSONNode(property.Value));
            }
            JArray array = token as JArray;
            if (array != null)
            {
                foreach (JToken element in array)
                    yield return new KeyValuePair<string, JSONNode>("", new JSONNode(element));
            }
        }

        private double AsDouble
        {
            get
            {
                if (IsNull) return 0;
                switch (token.Type)
                {
                    case JTokenType.Integer:
                    case JTokenType.Float:
                        return Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
                    case JTokenType.Boolean:
                        return (bool)((JValue)token).Value ? 1 : 0;
                    case JTokenType.String:
                        double d;
                        if (double.TryParse((string)((JValue)token).Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
                        bool b;
                        if (bool.TryParse((string)((JValue)token).Value, out b)) return b ? 1 : 0;
                        return 0;
                    default:
                        return 0;
                }
            }
        }

        private bool AsBool
        {
            get
            {
                if (IsNull) return false;
                if (token.Type == JTokenType.Boolean) return (bool)((JValue)token).Value;
                if (token.Type == JTokenType.String)
                {
                    bool b;
                    if (bool.TryParse(((string)((JValue)token).Value).Trim(), out b)) return b;
                }
                return AsDouble != 0;
            }
        }

        public static implicit operator string(JSONNode d) { return ReferenceEquals(d, null) || d.IsNull ? null : d.Value; }
        public static implicit operator int(JSONNode d) { return ReferenceEquals(d, null) ? 0 : (int)d.AsDouble; }
        public static implicit operator float(JSONNode d) { return ReferenceEquals(d, null) ? 0f : (float)d.AsDouble; }
        public static implicit operator double(JSONNode d) { return ReferenceEquals(d, null) ? 0.0 : d.AsDouble; }
        public static implicit operator bool(JSONNode d) { return !ReferenceEquals(d, null) && d.AsBool; }

        /// <summary>The node as JSON text ("" where missing).</summary>
        public override string ToString()
        {
            return token == null ? "" : token.ToString(Formatting.None);
        }
    }
}
