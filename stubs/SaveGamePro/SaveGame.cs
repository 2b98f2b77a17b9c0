// Stand-in for Bayat's SaveGamePro (BayatGames.SaveGamePro): each identifier is one JSON file
// (<identifier>.json, Newtonsoft.Json) under Application.persistentDataPath. Saved members: public fields,
// [SerializeField] non-public fields and public read/write properties, less those marked [NonSavable].
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BayatGames.SaveGamePro.DataTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class NonSavableAttribute : Attribute { }

    public static class SaveGame
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.None,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ContractResolver = new SavableContractResolver()
        };

        static string PathOf(string identifier)
        {
            return Path.Combine(Application.persistentDataPath, identifier + ".json");
        }

        public static void Save<T>(string identifier, T value)
        {
            string path = PathOf(identifier);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(value, typeof(T), Settings));
        }

        /// <summary>A missing identifier loads as default(T).</summary>
        public static T Load<T>(string identifier)
        {
            string path = PathOf(identifier);
            if (!File.Exists(path)) return default(T);
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path), Settings);
        }

        public static void Delete(string identifier)
        {
            string path = PathOf(identifier);
            if (File.Exists(path)) File.Delete(path);
        }
    }
}

namespace BayatGames.SaveGamePro.DataTypes
{
    /// <summary>Picks the members SaveGame writes and reads.</summary>
    internal class SavableContractResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            var members = new List<MemberInfo>();
            for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSavableAttribute), true) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        members.Add(f);
                foreach (var p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (!p.IsDefined(typeof(NonSavableAttribute), true) && p.GetIndexParameters().Length == 0
                        && p.GetGetMethod() != null && p.GetSetMethod() != null)
                        members.Add(p);
            }
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            property.Readable = property.Writable = true;
            return property;
        }

        /// <summary>A class with no parameterless constructor loads as SaveGamePro loads it: made uninitialized, then its members set.</summary>
        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            var contract = base.CreateObjectContract(objectType);
            if (!objectType.IsValueType && !objectType.IsAbstract && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                contract.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = false;
            }
            return contract;
        }
    }
}
