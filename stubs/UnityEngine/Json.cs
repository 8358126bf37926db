// Stand-in for UnityEngine.JsonUtility (the engine cannot be had here): the engine's field rules on top of Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine;

/// <summary>
/// Serializes every public or [SerializeField] field whatever its type, unlike Unity's JsonUtility,
/// which skips fields whose class lacks [Serializable] and ignores Dictionary fields; here
/// Newtonsoft writes and reads both.
/// </summary>
public static class JsonUtility
{
    static readonly FieldResolver resolver = new FieldResolver();

    public static string ToJson(object obj, bool prettyPrint = false)
    {
        return JsonConvert.SerializeObject(obj, Settings(prettyPrint));
    }

    /// <summary>Fills objectToOverwrite; nested objects are kept and filled, arrays and lists are replaced.</summary>
    public static void FromJsonOverwrite(string json, object objectToOverwrite)
    {
        JsonConvert.PopulateObject(json, objectToOverwrite, Settings(false));
    }

    static JsonSerializerSettings Settings(bool pretty)
    {
        return new JsonSerializerSettings
        {
            ContractResolver = resolver,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            Formatting = pretty ? Formatting.Indented : Formatting.None,
        };
    }

    /// <summary>Fields only: public ones and [SerializeField] ones, base classes included; no properties, delegates or scene objects.</summary>
    class FieldResolver : DefaultContractResolver
    {
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            List<JsonProperty> props = new List<JsonProperty>();
            HashSet<string> seen = new HashSet<string>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        || typeof(Delegate).IsAssignableFrom(ft) || typeof(GameObject).IsAssignableFrom(ft)
                        || typeof(Component).IsAssignableFrom(ft) || !seen.Add(f.Name))
                    {
                        continue;
                    }
                    JsonProperty p = CreateProperty(f, memberSerialization);
                    p.Readable = true;
                    p.Writable = true;
                    if (ft != typeof(string) && typeof(IEnumerable).IsAssignableFrom(ft))
                    {
                        p.ObjectCreationHandling = ObjectCreationHandling.Replace;
                    }
                    props.Add(p);
                }
            }
            return props;
        }
    }
}
