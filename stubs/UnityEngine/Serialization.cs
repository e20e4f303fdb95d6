// Stand-in for Unity's serialization (Unity is not available here): which fields Unity serializes,
// the field copy that Instantiate does (references into the copied hierarchy point at the copies),
// the empty values Unity gives serialized fields that are null (strings, lists, arrays and
// [Serializable] classes) when it loads a scene or makes an instance, and JsonUtility on top of
// System.Text.Json. Written from Unity's documented serialization rules for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serializer
    {
        const int Max_Depth = 10;
        static readonly Assembly s_Engine_Assembly = typeof(Object).Assembly;
        static readonly Dictionary<(Type, bool), FieldInfo[]> s_Fields = new Dictionary<(Type, bool), FieldInfo[]>();

        static bool Is_Engine_Type(Type type) { return type.Assembly == s_Engine_Assembly; }

        internal static bool Is_List(Type type) { return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>); }

        internal static Type Element_Type(Type type) { return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0]; }

        internal static bool Is_Serializable_Type(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray || Is_List(type))
            {
                if (type.IsArray && type.GetArrayRank() != 1) return false;
                var element = Element_Type(type);
                return !element.IsArray && !Is_List(element) && Is_Serializable_Type(element);
            }
            if (type.IsAbstract || type.IsInterface || type.IsPointer) return false;
            if (Is_Engine_Type(type)) return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false);
            if (type.Namespace != null && type.Namespace.StartsWith("System")) return false;
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>The fields Unity serializes, base classes first. Fields declared in the engine's
        /// own object classes are included only for instantiation (with_engine_state).</summary>
        internal static FieldInfo[] Serialized_Fields(Type type, bool with_engine_state)
        {
            if (s_Fields.TryGetValue((type, with_engine_state), out var cached)) return cached;
            var levels = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) levels.Add(t);
            levels.Reverse();
            var fields = new List<FieldInfo>();
            foreach (var level in levels)
            {
                bool engine = Is_Engine_Type(level);
                if (engine && typeof(Object).IsAssignableFrom(level) && !with_engine_state) continue;
                foreach (var f in level.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields marked SerializeReference get no special treatment in this stub;
                    // Unity keeps null and derived-type values in such fields.
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (engine)
                    {
                        if (typeof(Transform).IsAssignableFrom(level) || f.FieldType.IsPointer) continue;
                    }
                    else
                    {
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (!Is_Serializable_Type(f.FieldType)) continue;
                    }
                    fields.Add(f);
                }
            }
            cached = fields.ToArray();
            s_Fields[(type, with_engine_state)] = cached;
            return cached;
        }

        static bool Is_Plain_Value(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || (type.IsValueType && Is_Engine_Type(type));
        }

        /// <summary>Unity makes serialized objects without needing a parameterless constructor.</summary>
        static object Create(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
            return Activator.CreateInstance(type, true);
        }

        /// <summary>The value Unity gives a serialized field that holds null.</summary>
        internal static object Empty_Value(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (Is_List(type)) return Activator.CreateInstance(type);
            if (typeof(Object).IsAssignableFrom(type) || depth >= Max_Depth || type.IsAbstract || type.IsInterface) return null;
            if (type.IsClass && !Is_Engine_Type(type) && Is_Serializable_Type(type))
            {
                var value = Create(type);
                Normalize(value, depth + 1);
                return value;
            }
            return null;
        }

        /// <summary>Fills null serialized fields as Unity's deserialization does.</summary>
        internal static void Normalize(object target, int depth = 0)
        {
            if (target == null || depth > Max_Depth || Is_Engine_Type(target.GetType())) return;
            foreach (var f in Serialized_Fields(target.GetType(), false))
            {
                var value = f.GetValue(target);
                if (value == null)
                {
                    var empty = Empty_Value(f.FieldType, depth);
                    if (empty != null) f.SetValue(target, empty);
                }
                else if (value is IList list)
                {
                    // The elements of an array or list of serialized objects are never null either.
                    var element_type = f.FieldType.IsArray ? f.FieldType.GetElementType() : Element_Type(f.FieldType);
                    if (Is_Plain_Value(element_type) || typeof(Object).IsAssignableFrom(element_type)) continue;
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null) list[i] = Empty_Value(element_type, depth + 1);
                        else Normalize(list[i], depth + 1);
                    }
                }
                else if (!Is_Plain_Value(f.FieldType) && !typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    Normalize(value, depth + 1);
                    if (f.FieldType.IsValueType) f.SetValue(target, value);
                }
            }
        }

        /// <summary>Copies the serialized fields as Instantiate does; references to objects in the
        /// map are replaced by their copies.</summary>
        internal static void Copy_Fields(object from, object to, Dictionary<object, object> map, int depth = 0)
        {
            foreach (var f in Serialized_Fields(from.GetType(), true))
            {
                if (f.Name == "m_GameObject") continue;
                f.SetValue(to, Copy_Value(f.GetValue(from), f.FieldType, map, depth));
            }
        }

        static object Copy_Value(object value, Type type, Dictionary<object, object> map, int depth)
        {
            if (value == null) return Empty_Value(type, depth);
            if (value is Object obj) return map.TryGetValue(obj, out var copy) ? copy : obj;
            if (value is Delegate) return value;
            var actual = value.GetType();
            if (Is_Plain_Value(actual)) return value;
            if (depth >= Max_Depth) return null;
            if (actual.IsArray)
            {
                var source = (Array)value;
                var array = Array.CreateInstance(actual.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) array.SetValue(Copy_Value(source.GetValue(i), actual.GetElementType(), map, depth + 1), i);
                return array;
            }
            if (Is_List(actual))
            {
                var list = (IList)Activator.CreateInstance(actual);
                foreach (var item in (IList)value) list.Add(Copy_Value(item, Element_Type(actual), map, depth + 1));
                return list;
            }
            if (!Is_Serializable_Type(actual)) return Is_Engine_Type(actual) ? value : null;
            var result = Create(actual);
            Copy_Fields(value, result, map, depth + 1);
            return result;
        }

        // ------------------------------------------------------------------ JSON

        internal static void Write(Utf8JsonWriter writer, object target)
        {
            writer.WriteStartObject();
            foreach (var f in Serialized_Fields(target.GetType(), false))
            {
                writer.WritePropertyName(f.Name);
                Write_Value(writer, f.GetValue(target), f.FieldType, 0);
            }
            writer.WriteEndObject();
        }

        static void Write_Value(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", value is Object o && o != null ? o.GetInstanceID() : 0);
                writer.WriteEndObject();
                return;
            }
            if (type == typeof(string)) { writer.WriteStringValue((string)value ?? ""); return; }
            if (type == typeof(bool)) { writer.WriteBooleanValue((bool)value); return; }
            if (type.IsEnum) { writer.WriteNumberValue(Convert.ToInt64(value)); return; }
            if (type == typeof(float) || type == typeof(double))
            {
                double d = Convert.ToDouble(value);
                if (double.IsNaN(d) || double.IsInfinity(d)) writer.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                else if (type == typeof(float)) writer.WriteNumberValue((float)value);
                else writer.WriteNumberValue(d);
                return;
            }
            if (type == typeof(char)) { writer.WriteNumberValue((char)value); return; }
            if (type == typeof(ulong)) { writer.WriteNumberValue((ulong)value); return; }
            if (type.IsPrimitive) { writer.WriteNumberValue(Convert.ToInt64(value)); return; }
            if (type.IsArray || Is_List(type))
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (var item in (IList)value) Write_Value(writer, item, Element_Type(type), depth + 1);
                }
                writer.WriteEndArray();
                return;
            }
            if (value == null) value = depth < Max_Depth ? Empty_Value(type, depth) : null;
            if (value == null) { writer.WriteStartObject(); writer.WriteEndObject(); return; }
            writer.WriteStartObject();
            if (depth < Max_Depth)
            {
                foreach (var f in Serialized_Fields(type, false))
                {
                    writer.WritePropertyName(f.Name);
                    Write_Value(writer, f.GetValue(value), f.FieldType, depth + 1);
                }
            }
            writer.WriteEndObject();
        }

        internal static void Read(JsonElement json, object target)
        {
            foreach (var f in Serialized_Fields(target.GetType(), false))
            {
                if (json.TryGetProperty(f.Name, out var element)) f.SetValue(target, Read_Value(element, f.FieldType, f.GetValue(target)));
            }
        }

        static object Read_Value(JsonElement json, Type type, object existing)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty("instanceID", out var id))
                {
                    var o = Object.Find_By_Instance_ID(id.GetInt32());
                    return type.IsInstanceOfType(o) ? o : null;
                }
                return null;
            }
            if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.ToString();
            if (type == typeof(bool)) return json.ValueKind == JsonValueKind.True || (json.ValueKind == JsonValueKind.Number && json.GetDouble() != 0);
            if (type.IsEnum) return Enum.ToObject(type, json.GetInt64());
            if (type == typeof(float) || type == typeof(double))
            {
                double d = json.ValueKind == JsonValueKind.String ? double.Parse(json.GetString(), CultureInfo.InvariantCulture) : json.GetDouble();
                return type == typeof(float) ? (object)(float)d : d;
            }
            if (type.IsPrimitive) return Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type.IsArray || Is_List(type))
            {
                var element_type = Element_Type(type);
                var items = new List<object>();
                if (json.ValueKind == JsonValueKind.Array)
                {
                    foreach (var item in json.EnumerateArray()) items.Add(Read_Value(item, element_type, null));
                }
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(element_type, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (json.ValueKind != JsonValueKind.Object) return existing;
            var target = existing ?? Create(type);
            foreach (var f in Serialized_Fields(type, false))
            {
                if (json.TryGetProperty(f.Name, out var element)) f.SetValue(target, Read_Value(element, f.FieldType, f.GetValue(target)));
            }
            return target;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            if (obj is Object o && !(o is MonoBehaviour) && !(o is ScriptableObject))
            {
                throw new ArgumentException("JsonUtility.ToJson does not support engine types.");
            }
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    Serializer.Write(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var target = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            using (var document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }))
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                Serializer.Read(document.RootElement, objectToOverwrite);
            }
        }
    }
}
