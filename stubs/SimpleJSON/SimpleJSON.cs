// Stand-in for SimpleJSON (JSON parser, not available here): JSONNode and JSON.Parse over Newtonsoft.Json's JToken.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JToken _token;

        public JSONNode(JToken token)
        {
            _token = token;
        }

        // A key the object lacks gives an empty node (ToString "").
        public virtual JSONNode this[string aKey]
        {
            get
            {
                JObject obj = _token as JObject;
                return new JSONNode(obj == null ? null : obj[aKey]);
            }
            set
            {
                ((JObject)_token)[aKey] = value._token;
            }
        }

        // The elements of an array, or the values of an object.
        public virtual IEnumerable<JSONNode> Childs
        {
            get
            {
                JContainer container = _token as JContainer;
                if (container == null)
                {
                    yield break;
                }
                foreach (JToken child in container.Children())
                {
                    JProperty property = child as JProperty;
                    yield return new JSONNode(property != null ? property.Value : child);
                }
            }
        }

        // The node's value as text: a string unquoted and unescaped; "" for an object, an array, null or a missing key.
        public virtual string Value
        {
            get
            {
                JValue value = _token as JValue;
                return value == null || value.Value == null ? "" : System.Convert.ToString(value.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        // The node as JSON: a string comes back quoted.
        public override string ToString()
        {
            return _token == null ? "" : _token.ToString(Formatting.None);
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JToken.Parse(aJSON));
        }
    }
}
