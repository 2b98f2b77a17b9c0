// Stand-in for the EasyExcel runtime (namespace EasyExcel): row and sheet base classes, the [EEKeyField] marker
// and EEDataManager, which fills every generated sheet class (EasyExcelGenerated.shuzhi_<Row>_Sheet) from the
// JSON array in Resources "EasyExcel/<SheetClass>" (src/Resources/EasyExcel/<SheetClass>.json) and indexes the
// rows by their key field.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace EasyExcel
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EEKeyFieldAttribute : Attribute { }

    [Serializable]
    public abstract class EERowData
    {
        public abstract void OnAfterSerialized();
    }

    public abstract class EERowDataCollection
    {
        public abstract void AddData(EERowData data);
        public abstract int GetDataCount();
        public abstract EERowData GetData(int index);
        public abstract void OnAfterSerialized();
    }

    public class EEDataManager
    {
        const string SheetPrefix = "shuzhi_", SheetSuffix = "_Sheet";
        /// <summary>Gives the JSON text of a sheet class name; null reads Resources "EasyExcel/&lt;name&gt;".</summary>
        readonly Func<string, string> mLoader;
        readonly Dictionary<Type, List<EERowData>> mRows = new Dictionary<Type, List<EERowData>>();
        readonly Dictionary<Type, Dictionary<string, EERowData>> mKeys = new Dictionary<Type, Dictionary<string, EERowData>>();

        public EEDataManager(Func<string, string> loader)
        {
            mLoader = loader ?? (name => Resources.Load<TextAsset>("EasyExcel/" + name)?.text);
        }

        public void Load()
        {
            mRows.Clear();
            mKeys.Clear();
            var serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new RowResolver() });
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var sheetType in types)
                {
                    if (sheetType == null || sheetType.IsAbstract || sheetType.Namespace != "EasyExcelGenerated" || !typeof(EERowDataCollection).IsAssignableFrom(sheetType)
                        || !sheetType.Name.StartsWith(SheetPrefix) || !sheetType.Name.EndsWith(SheetSuffix)) continue;
                    string rowName = sheetType.Name.Substring(SheetPrefix.Length, sheetType.Name.Length - SheetPrefix.Length - SheetSuffix.Length);
                    Type rowType = sheetType.Assembly.GetType("EasyExcelGenerated." + rowName);
                    string json = mLoader(sheetType.Name);
                    if (rowType == null || json == null)
                    {
                        Debug.LogWarning("EasyExcel: no rows for " + sheetType.Name);
                        continue;
                    }
                    var sheet = (EERowDataCollection)Activator.CreateInstance(sheetType);
                    foreach (var item in JArray.Parse(json))
                        sheet.AddData((EERowData)item.ToObject(rowType, serializer));
                    sheet.OnAfterSerialized();
                    Index(rowType, sheet);
                }
            }
        }

        void Index(Type rowType, EERowDataCollection sheet)
        {
            FieldInfo keyField = null;
            for (Type t = rowType; t != null && keyField == null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsDefined(typeof(EEKeyFieldAttribute), true)) { keyField = f; break; }
            var rows = new List<EERowData>(sheet.GetDataCount());
            var keys = new Dictionary<string, EERowData>();
            for (int i = 0; i < sheet.GetDataCount(); i++)
            {
                var row = sheet.GetData(i);
                rows.Add(row);
                object key = keyField == null || row == null ? null : keyField.GetValue(row);
                // A key repeated in the sheet keeps its first row.
                if (key != null) keys.TryAdd(Convert.ToString(key, CultureInfo.InvariantCulture), row);
            }
            mRows[rowType] = rows;
            mKeys[rowType] = keys;
        }

        public T Get<T>(int key) where T : EERowData
        {
            return Get<T>(key.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>The row whose key field equals key, or null.</summary>
        public T Get<T>(string key) where T : EERowData
        {
            if (key == null || !mKeys.TryGetValue(typeof(T), out var keys)) return null;
            keys.TryGetValue(key, out var row);
            return row as T;
        }

        /// <summary>The rows in file order (a new list each call).</summary>
        public List<T> GetList<T>() where T : EERowData
        {
            var list = new List<T>();
            if (mRows.TryGetValue(typeof(T), out var rows))
                foreach (var row in rows) list.Add(row as T);
            return list;
        }

        /// <summary>Reads a row's serialized fields (public or [SerializeField]) by their own names.</summary>
        class RowResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) members.Add(f);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }
    }
}
