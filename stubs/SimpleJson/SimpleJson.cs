// Stand-in for RestSharp.SimpleJson of RestSharp 106 (removed in RestSharp 107+, which 038 needs).
// Only DeserializeObject(string), as 037 calls it: parses with Newtonsoft.Json into trees that
// work with dynamic: objects are JsonObject (IDictionary<string, object> with member access),
// arrays are JsonArray (List<object>), integers long, other numbers double.
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json.Linq;

namespace RestSharp
{
    public static class SimpleJson
    {
        public static object DeserializeObject(string json)
        {
            return Convert(JToken.Parse(json));
        }

        private static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var obj = new JsonObject();
                    foreach (var p in (JObject)token)
                        obj[p.Key] = Convert(p.Value);
                    return obj;
                case JTokenType.Array:
                    var arr = new JsonArray();
                    foreach (var t in (JArray)token)
                        arr.Add(Convert(t));
                    return arr;
                case JTokenType.Integer:
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return token.ToString();
            }
        }
    }

    public class JsonArray : List<object>
    {
    }

    public class JsonObject : DynamicObject, IDictionary<string, object>
    {
        private readonly Dictionary<string, object> _members = new Dictionary<string, object>();

        public object this[string key] { get => _members[key]; set => _members[key] = value; }
        public ICollection<string> Keys => _members.Keys;
        public ICollection<object> Values => _members.Values;
        public int Count => _members.Count;
        public bool IsReadOnly => false;
        public void Add(string key, object value) => _members.Add(key, value);
        public void Add(KeyValuePair<string, object> item) => _members.Add(item.Key, item.Value);
        public void Clear() => _members.Clear();
        public bool Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)_members).Contains(item);
        public bool ContainsKey(string key) => _members.ContainsKey(key);
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)_members).CopyTo(array, arrayIndex);
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _members.GetEnumerator();
        public bool Remove(string key) => _members.Remove(key);
        public bool Remove(KeyValuePair<string, object> item) => _members.Remove(item.Key);
        public bool TryGetValue(string key, out object value) => _members.TryGetValue(key, out value);
        IEnumerator IEnumerable.GetEnumerator() => _members.GetEnumerator();

        public override bool TryGetMember(GetMemberBinder binder, out object result) => _members.TryGetValue(binder.Name, out result);

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            _members[binder.Name] = value;
            return true;
        }

        public override IEnumerable<string> GetDynamicMemberNames() => _members.Keys;
    }
}
