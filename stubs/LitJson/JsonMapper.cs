// Stand-in for LitJson, written on System.Text.Json: JsonMapper, which turns JSON text into
// JsonData or into objects of a given type (public fields and properties, arrays, lists,
// dictionaries with string keys, nested classes, numbers, strings, bools, enums) and objects
// back into JSON text. Like LitJson, ToObject(text) gives every object and array its type, while
// ToObject<T>(text) for a JsonData type leaves an empty object or array untyped (so that its
// ToJson() is "").
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace LitJson
{
    public class JsonMapper
    {
        private const int max_nesting_depth = 100;

        private sealed class TypeMembers
        {
            public readonly Dictionary<string, MemberInfo> Writable = new Dictionary<string, MemberInfo>();
            public readonly List<MemberInfo> Readable = new List<MemberInfo>();
        }

        private static readonly ConcurrentDictionary<Type, TypeMembers> members_cache =
            new ConcurrentDictionary<Type, TypeMembers>();

        #region ToJson
        public static string ToJson(object obj)
        {
            JsonWriter writer = new JsonWriter();
            WriteValue(obj, writer, 0);
            return writer.ToString();
        }

        public static void ToJson(object obj, JsonWriter writer)
        {
            WriteValue(obj, writer, 0);
        }
        #endregion

        #region ToObject
        /// <summary>Parses JSON text into JsonData (null for the text null).</summary>
        public static JsonData ToObject(string json)
        {
            return ToObject(new JsonReader(json));
        }

        public static JsonData ToObject(TextReader reader)
        {
            return ToObject(new JsonReader(reader));
        }

        public static JsonData ToObject(JsonReader reader)
        {
            if (!reader.Read())
            {
                return new JsonData();
            }
            return ReadWrapper(reader);
        }

        public static T ToObject<T>(string json)
        {
            return ToObject<T>(new JsonReader(json));
        }

        public static T ToObject<T>(TextReader reader)
        {
            return ToObject<T>(new JsonReader(reader));
        }

        public static T ToObject<T>(JsonReader reader)
        {
            object value = ReadValue(typeof(T), reader);
            if (value == null)
            {
                return default(T);
            }
            return (T)value;
        }

        public static object ToObject(string json, Type convertType)
        {
            return ReadValue(convertType, new JsonReader(json));
        }
        #endregion

        #region Reading into JsonData (typed containers)
        // The JsonData path of ToObject(text): each object and array gets its type.
        private static JsonData ReadWrapper(JsonReader reader)
        {
            switch (reader.Token)
            {
                case JsonToken.Null:
                    return null;
                case JsonToken.String:
                case JsonToken.Int:
                case JsonToken.Long:
                case JsonToken.Double:
                case JsonToken.Boolean:
                    return new JsonData(reader.Value);
                case JsonToken.ArrayStart:
                {
                    JsonData instance = new JsonData();
                    instance.SetJsonType(JsonType.Array);
                    while (true)
                    {
                        NextToken(reader);
                        if (reader.Token == JsonToken.ArrayEnd)
                        {
                            break;
                        }
                        ((IList)instance).Add(ReadWrapper(reader));
                    }
                    return instance;
                }
                case JsonToken.ObjectStart:
                {
                    JsonData instance = new JsonData();
                    instance.SetJsonType(JsonType.Object);
                    while (true)
                    {
                        NextToken(reader);
                        if (reader.Token == JsonToken.ObjectEnd)
                        {
                            break;
                        }
                        string property = (string)reader.Value;
                        NextToken(reader);
                        instance[property] = ReadWrapper(reader);
                    }
                    return instance;
                }
            }
            throw new JsonException(reader.Token);
        }
        #endregion

        #region Reading into a type
        private static object ReadValue(Type inst_type, JsonReader reader)
        {
            if (!reader.Read())
            {
                if (typeof(JsonData).IsAssignableFrom(inst_type))
                {
                    return CreateInstance(inst_type);
                }
                return null;
            }
            return ReadValueAt(inst_type, reader);
        }

        private static void NextToken(JsonReader reader)
        {
            if (!reader.Read())
            {
                throw new JsonException("Input string ended unexpectedly");
            }
        }

        // Reads the value whose first token is the reader's current one.
        private static object ReadValueAt(Type inst_type, JsonReader reader)
        {
            Type underlying_type = Nullable.GetUnderlyingType(inst_type);
            Type value_type = underlying_type ?? inst_type;
            JsonToken token = reader.Token;

            if (token == JsonToken.Null)
            {
                if (inst_type.IsValueType && underlying_type == null)
                {
                    throw new JsonException(string.Format("Can't assign null to an instance of type {0}", inst_type));
                }
                return null;
            }

            if (token == JsonToken.String || token == JsonToken.Int || token == JsonToken.Long
                || token == JsonToken.Double || token == JsonToken.Boolean)
            {
                return ConvertScalar(reader.Value, value_type);
            }

            if (token == JsonToken.ArrayStart)
            {
                return ReadArray(value_type, reader);
            }

            if (token == JsonToken.ObjectStart)
            {
                return ReadObject(value_type, reader);
            }

            throw new JsonException(token);
        }

        private static object ReadArray(Type value_type, JsonReader reader)
        {
            if (value_type == typeof(object))
            {
                return ReadWrapper(reader);
            }

            IList list;
            Type elem_type;
            if (typeof(JsonData).IsAssignableFrom(value_type))
            {
                // LitJson fills the instance through IList.Add: an empty array leaves it untyped.
                list = (IList)CreateInstance(value_type);
                elem_type = typeof(JsonData);
            }
            else if (value_type.IsArray)
            {
                elem_type = value_type.GetElementType();
                list = new List<object>();
            }
            else if (typeof(IList).IsAssignableFrom(value_type))
            {
                list = (IList)CreateInstance(value_type);
                elem_type = GetGenericArgument(value_type, typeof(IList<>), 0) ?? typeof(object);
            }
            else
            {
                throw new JsonException(string.Format("Type {0} can't act as an array", value_type));
            }

            while (true)
            {
                NextToken(reader);
                if (reader.Token == JsonToken.ArrayEnd)
                {
                    break;
                }
                list.Add(ReadValueAt(elem_type, reader));
            }

            if (value_type.IsArray)
            {
                Array array = Array.CreateInstance(elem_type, list.Count);
                for (int i = 0; i < list.Count; i++)
                {
                    array.SetValue(list[i], i);
                }
                return array;
            }
            return list;
        }

        private static object ReadObject(Type value_type, JsonReader reader)
        {
            if (value_type == typeof(object))
            {
                return ReadWrapper(reader);
            }

            if (typeof(JsonData).IsAssignableFrom(value_type))
            {
                // LitJson fills the instance through IDictionary.Add: an empty object leaves it untyped.
                JsonData instance = (JsonData)CreateInstance(value_type);
                while (true)
                {
                    NextToken(reader);
                    if (reader.Token == JsonToken.ObjectEnd)
                    {
                        break;
                    }
                    string property = (string)reader.Value;
                    NextToken(reader);
                    instance[property] = (JsonData)ReadValueAt(typeof(JsonData), reader);
                }
                return instance;
            }

            if (typeof(IDictionary).IsAssignableFrom(value_type))
            {
                IDictionary dict = (IDictionary)CreateInstance(value_type);
                Type key_type = GetGenericArgument(value_type, typeof(IDictionary<,>), 0) ?? typeof(string);
                Type elem_type = GetGenericArgument(value_type, typeof(IDictionary<,>), 1) ?? typeof(object);
                while (true)
                {
                    NextToken(reader);
                    if (reader.Token == JsonToken.ObjectEnd)
                    {
                        break;
                    }
                    string property = (string)reader.Value;
                    // Keys are converted to the dictionary's key type here, so a Dictionary<int,
                    // T> can be filled from "1". LitJson adds the property name as a string, which
                    // fails for a dictionary whose key type is not string.
                    object key = key_type == typeof(string) || key_type == typeof(object)
                        ? property
                        : ConvertScalar(property, key_type);
                    NextToken(reader);
                    dict[key] = ReadValueAt(elem_type, reader);
                }
                return dict;
            }

            object obj = CreateInstance(value_type);
            TypeMembers members = GetMembers(value_type);
            while (true)
            {
                NextToken(reader);
                if (reader.Token == JsonToken.ObjectEnd)
                {
                    break;
                }
                string property = (string)reader.Value;
                NextToken(reader);
                MemberInfo member;
                if (members.Writable.TryGetValue(property, out member))
                {
                    FieldInfo field = member as FieldInfo;
                    if (field != null)
                    {
                        field.SetValue(obj, ReadValueAt(field.FieldType, reader));
                    }
                    else
                    {
                        PropertyInfo prop = (PropertyInfo)member;
                        prop.SetValue(obj, ReadValueAt(prop.PropertyType, reader), null);
                    }
                }
                else
                {
                    if (!reader.SkipNonMembers)
                    {
                        throw new JsonException(string.Format(
                            "The type {0} doesn't have the property '{1}'", value_type, property));
                    }
                    SkipValue(reader);
                }
            }
            return obj;
        }

        private static void SkipValue(JsonReader reader)
        {
            JsonToken token = reader.Token;
            if (token != JsonToken.ArrayStart && token != JsonToken.ObjectStart)
            {
                return;
            }
            int depth = 1;
            while (depth > 0)
            {
                NextToken(reader);
                if (reader.Token == JsonToken.ArrayStart || reader.Token == JsonToken.ObjectStart)
                {
                    depth++;
                }
                else if (reader.Token == JsonToken.ArrayEnd || reader.Token == JsonToken.ObjectEnd)
                {
                    depth--;
                }
            }
        }

        private static object ConvertScalar(object value, Type target)
        {
            if (target.IsInstanceOfType(value))
            {
                return value;
            }

            if (typeof(JsonData).IsAssignableFrom(target))
            {
                JsonData data = (JsonData)CreateInstance(target);
                IJsonWrapper wrapper = data;
                if (value is string)
                {
                    wrapper.SetString((string)value);
                }
                else if (value is bool)
                {
                    wrapper.SetBoolean((bool)value);
                }
                else if (value is int)
                {
                    wrapper.SetInt((int)value);
                }
                else if (value is long)
                {
                    wrapper.SetLong((long)value);
                }
                else
                {
                    wrapper.SetDouble(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                }
                return data;
            }

            try
            {
                if (target.IsEnum)
                {
                    if (value is string)
                    {
                        return Enum.Parse(target, (string)value, true);
                    }
                    return Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
                }

                string str = value as string;
                if (str != null)
                {
                    if (target == typeof(char) && str.Length == 1)
                    {
                        return str[0];
                    }
                    if (target == typeof(DateTime))
                    {
                        return DateTime.Parse(str, CultureInfo.InvariantCulture);
                    }
                    if (IsNumeric(target) || target == typeof(bool))
                    {
                        // Strings are turned into numbers or bools here, so "12" fills an int
                        // field, whereas LitJson has no importer from string to a number and
                        // throws JsonException for that pair.
                        return Convert.ChangeType(str, target, CultureInfo.InvariantCulture);
                    }
                }
                else if (!(value is bool))
                {
                    if (target == typeof(string))
                    {
                        return Convert.ToString(value, CultureInfo.InvariantCulture);
                    }
                    if (IsNumeric(target))
                    {
                        // A whole double such as 3.0 is accepted for an integer target here, while
                        // a value like 3.5 throws; LitJson has no importer from double to an
                        // integer type and throws for both.
                        if (value is double && IsIntegral(target))
                        {
                            double d = (double)value;
                            if (d != Math.Floor(d))
                            {
                                throw new JsonException(string.Format(
                                    "Can't assign value '{0}' (type {1}) to type {2}", value, value.GetType(), target));
                            }
                        }
                        return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (JsonException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new JsonException(string.Format(
                    "Can't assign value '{0}' (type {1}) to type {2}", value, value.GetType(), target), e);
            }

            // This is reached for any pair not handled above, such as a bool for a numeric target.
            // LitJson would first try importers registered with RegisterImporter and then an
            // implicit conversion operator on the target type; this stub looks for neither.
            throw new JsonException(string.Format(
                "Can't assign value '{0}' (type {1}) to type {2}", value, value.GetType(), target));
        }

        private static bool IsIntegral(Type t)
        {
            return t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte)
                || t == typeof(sbyte) || t == typeof(ushort) || t == typeof(uint) || t == typeof(ulong);
        }

        private static bool IsNumeric(Type t)
        {
            return IsIntegral(t) || t == typeof(double) || t == typeof(float) || t == typeof(decimal);
        }

        private static object CreateInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (Exception e)
            {
                throw new JsonException(string.Format("Can't create an instance of type {0}", t), e);
            }
        }

        private static Type GetGenericArgument(Type t, Type generic_interface, int index)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == generic_interface)
            {
                return t.GetGenericArguments()[index];
            }
            foreach (Type i in t.GetInterfaces())
            {
                if (i.IsGenericType && i.GetGenericTypeDefinition() == generic_interface)
                {
                    return i.GetGenericArguments()[index];
                }
            }
            return null;
        }

        private static TypeMembers GetMembers(Type t)
        {
            return members_cache.GetOrAdd(t, delegate (Type type)
            {
                TypeMembers members = new TypeMembers();
                foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (p.GetIndexParameters().Length > 0)
                    {
                        continue;
                    }
                    if (p.CanRead && p.GetGetMethod() != null)
                    {
                        members.Readable.Add(p);
                    }
                    if (p.CanWrite && p.GetSetMethod() != null)
                    {
                        members.Writable[p.Name] = p;
                    }
                }
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    members.Readable.Add(f);
                    if (!f.IsInitOnly && !f.IsLiteral)
                    {
                        members.Writable[f.Name] = f;
                    }
                }
                return members;
            });
        }
        #endregion

        #region Writing
        private static void WriteValue(object obj, JsonWriter writer, int depth)
        {
            if (depth > max_nesting_depth)
            {
                throw new JsonException(string.Format(
                    "Max allowed object depth reached while trying to export from type {0}", obj.GetType()));
            }

            if (obj == null)
            {
                writer.Write((string)null);
                return;
            }

            JsonData data = obj as JsonData;
            if (data != null)
            {
                if (data.GetJsonType() == JsonType.None && !writer.IsAtTopLevel)
                {
                    writer.Write((string)null);
                }
                else
                {
                    data.ToJson(writer);
                }
                return;
            }

            IJsonWrapper wrapper = obj as IJsonWrapper;
            if (wrapper != null)
            {
                wrapper.ToJson(writer);
                return;
            }

            if (obj is string)
            {
                writer.Write((string)obj);
                return;
            }
            if (obj is char)
            {
                writer.Write(obj.ToString());
                return;
            }
            if (obj is bool)
            {
                writer.Write((bool)obj);
                return;
            }
            if (obj is double)
            {
                writer.Write((double)obj);
                return;
            }
            if (obj is float)
            {
                writer.Write((float)obj);
                return;
            }
            if (obj is int)
            {
                writer.Write((int)obj);
                return;
            }
            if (obj is long)
            {
                writer.Write((long)obj);
                return;
            }
            if (obj is short || obj is ushort || obj is byte || obj is sbyte)
            {
                writer.Write(Convert.ToInt32(obj, CultureInfo.InvariantCulture));
                return;
            }
            if (obj is uint)
            {
                writer.Write((long)(uint)obj);
                return;
            }
            if (obj is ulong)
            {
                writer.Write((ulong)obj);
                return;
            }
            if (obj is decimal)
            {
                writer.Write((decimal)obj);
                return;
            }
            if (obj is DateTime)
            {
                writer.Write(Convert.ToString((DateTime)obj, DateTimeFormatInfo.InvariantInfo));
                return;
            }
            if (obj is Enum)
            {
                Type e_type = Enum.GetUnderlyingType(obj.GetType());
                if (e_type == typeof(ulong))
                {
                    writer.Write(Convert.ToUInt64(obj, CultureInfo.InvariantCulture));
                }
                else
                {
                    long n = Convert.ToInt64(obj, CultureInfo.InvariantCulture);
                    if (n >= int.MinValue && n <= int.MaxValue)
                    {
                        writer.Write((int)n);
                    }
                    else
                    {
                        writer.Write(n);
                    }
                }
                return;
            }

            IDictionary dict = obj as IDictionary;
            if (dict != null)
            {
                writer.WriteObjectStart();
                foreach (DictionaryEntry entry in dict)
                {
                    writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    WriteValue(entry.Value, writer, depth + 1);
                }
                writer.WriteObjectEnd();
                return;
            }

            IEnumerable list = obj as IEnumerable;
            if (list != null && (obj is Array || obj is IList || IsGenericCollection(obj.GetType())))
            {
                writer.WriteArrayStart();
                foreach (object elem in list)
                {
                    WriteValue(elem, writer, depth + 1);
                }
                writer.WriteArrayEnd();
                return;
            }

            TypeMembers members = GetMembers(obj.GetType());
            writer.WriteObjectStart();
            foreach (MemberInfo member in members.Readable)
            {
                FieldInfo field = member as FieldInfo;
                object value = field != null
                    ? field.GetValue(obj)
                    : ((PropertyInfo)member).GetValue(obj, null);
                writer.WritePropertyName(member.Name);
                WriteValue(value, writer, depth + 1);
            }
            writer.WriteObjectEnd();
        }

        private static bool IsGenericCollection(Type t)
        {
            return GetGenericArgument(t, typeof(ICollection<>), 0) != null;
        }
        #endregion
    }
}
