// Stand-in for the game server's account store: one player's account as JSON, in the shape the
// packets carry it (field names are the packet classes' field names), kept in memory.
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Account
    {
        public readonly JObject Data;

        public Account(string file)
        {
            Data = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
        }

        public JToken this[string key]
        {
            get { return Data[key]; }
            set { Data[key] = value; }
        }

        /// <summary>The named list, made empty when the file has none.</summary>
        public JArray List(string key)
        {
            JArray list = Data[key] as JArray;
            if (list == null)
                Data[key] = list = new JArray();
            return list;
        }

        /// <summary>The entry of a list whose field (uid by default) has the value, or null.</summary>
        public JObject Find(string list, object value, string field = "uid")
        {
            return List(list).OfType<JObject>().FirstOrDefault(o => JToken.DeepEquals(o[field], JToken.FromObject(value)));
        }

        /// <summary>A uid one above every uid used so far in any list.</summary>
        public int NewUid()
        {
            int max = Data.Descendants().OfType<JProperty>().Where(p => p.Name == "uid" && p.Value.Type == JTokenType.Integer).Select(p => (int)p.Value).DefaultIfEmpty(0).Max();
            return max + 1;
        }
    }
}
