// Stand-in for LitJson, written on System.Text.Json: JsonData, a JSON value that is a list, an
// ordered dictionary or a scalar, with LitJson's behaviour (an untyped instance becomes an object
// when a key is set and an array when Add is called; ToJson of an untyped instance is "";
// numbers keep their int/long/double kind; the explicit casts throw InvalidCastException on a
// value of another kind; a missing key throws KeyNotFoundException).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Threading;

namespace LitJson
{
    public class JsonData : IJsonWrapper, IEquatable<JsonData>
    {
        #region Fields
        private JsonType type;
        private bool inst_boolean;
        private double inst_double;
        private int inst_int;
        private long inst_long;
        private string inst_string;
        private List<JsonData> inst_array;
        private Dictionary<string, JsonData> inst_object;
        private List<KeyValuePair<string, JsonData>> object_list;

        // ToJson() cache. Every change stamps the changed instance with a tick of a global clock;
        // a cached text is good while no instance below it carries a newer stamp.
        private static long s_clock;
        private long stamp;
        private JsonCache cache;

        private sealed class JsonCache
        {
            public readonly string Json;
            public readonly long BuiltAt;
            public long CheckedAt;

            public JsonCache(string json, long builtAt)
            {
                Json = json;
                BuiltAt = builtAt;
                CheckedAt = builtAt;
            }
        }
        #endregion

        #region Properties
        public int Count
        {
            get { return EnsureCollection().Count; }
        }

        public bool IsArray { get { return type == JsonType.Array; } }
        public bool IsBoolean { get { return type == JsonType.Boolean; } }
        public bool IsDouble { get { return type == JsonType.Double; } }
        public bool IsInt { get { return type == JsonType.Int; } }
        public bool IsLong { get { return type == JsonType.Long; } }
        public bool IsObject { get { return type == JsonType.Object; } }
        public bool IsString { get { return type == JsonType.String; } }

        /// <summary>The keys of an object, in insertion order (a snapshot).</summary>
        public ICollection<string> Keys
        {
            get
            {
                EnsureDictionary();
                // The keys are copied into a new list in insertion order, whereas LitJson returns
                // its dictionary's own live key collection, so later changes to the object show
                // through there but not here.
                List<string> keys = new List<string>(object_list.Count);
                foreach (KeyValuePair<string, JsonData> entry in object_list)
                {
                    keys.Add(entry.Key);
                }
                return keys;
            }
        }
        #endregion

        #region Indexers
        public JsonData this[string prop_name]
        {
            get
            {
                EnsureDictionary();
                return inst_object[prop_name];
            }
            set
            {
                EnsureDictionary();
                BeginChange();
                try
                {
                    SetProperty(prop_name, value);
                }
                finally
                {
                    EndChange();
                }
            }
        }

        public JsonData this[int index]
        {
            get
            {
                EnsureCollection();
                if (type == JsonType.Array)
                {
                    return inst_array[index];
                }
                return object_list[index].Value;
            }
            set
            {
                EnsureCollection();
                BeginChange();
                try
                {
                    if (type == JsonType.Array)
                    {
                        inst_array[index] = value;
                    }
                    else
                    {
                        KeyValuePair<string, JsonData> entry = object_list[index];
                        object_list[index] = new KeyValuePair<string, JsonData>(entry.Key, value);
                        inst_object[entry.Key] = value;
                    }
                }
                finally
                {
                    EndChange();
                }
            }
        }
        #endregion

        #region Constructors
        public JsonData()
        {
        }

        public JsonData(bool boolean)
        {
            type = JsonType.Boolean;
            inst_boolean = boolean;
        }

        public JsonData(double number)
        {
            type = JsonType.Double;
            inst_double = number;
        }

        public JsonData(int number)
        {
            type = JsonType.Int;
            inst_int = number;
        }

        public JsonData(long number)
        {
            type = JsonType.Long;
            inst_long = number;
        }

        public JsonData(string str)
        {
            type = JsonType.String;
            inst_string = str;
        }

        /// <summary>Wraps a bool, a number (int, long, double and the smaller kinds) or a string.</summary>
        public JsonData(object obj)
        {
            if (obj is bool)
            {
                type = JsonType.Boolean;
                inst_boolean = (bool)obj;
            }
            else if (obj is double)
            {
                type = JsonType.Double;
                inst_double = (double)obj;
            }
            else if (obj is float)
            {
                type = JsonType.Double;
                inst_double = (float)obj;
            }
            else if (obj is int)
            {
                type = JsonType.Int;
                inst_int = (int)obj;
            }
            else if (obj is short || obj is ushort || obj is byte || obj is sbyte)
            {
                type = JsonType.Int;
                inst_int = Convert.ToInt32(obj, CultureInfo.InvariantCulture);
            }
            else if (obj is long)
            {
                type = JsonType.Long;
                inst_long = (long)obj;
            }
            else if (obj is uint)
            {
                type = JsonType.Long;
                inst_long = (uint)obj;
            }
            else if (obj is string)
            {
                type = JsonType.String;
                inst_string = (string)obj;
            }
            else
            {
                throw new ArgumentException("Unable to wrap the given object with JsonData");
            }
        }
        #endregion

        #region Implicit Conversions
        public static implicit operator JsonData(bool data)
        {
            return new JsonData(data);
        }

        public static implicit operator JsonData(double data)
        {
            return new JsonData(data);
        }

        public static implicit operator JsonData(int data)
        {
            return new JsonData(data);
        }

        public static implicit operator JsonData(long data)
        {
            return new JsonData(data);
        }

        public static implicit operator JsonData(string data)
        {
            return new JsonData(data);
        }
        #endregion

        #region Explicit Conversions
        public static explicit operator bool(JsonData data)
        {
            if (data.type != JsonType.Boolean)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold a boolean");
            }
            return data.inst_boolean;
        }

        public static explicit operator double(JsonData data)
        {
            if (data.type != JsonType.Double)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold a double");
            }
            return data.inst_double;
        }

        public static explicit operator int(JsonData data)
        {
            if (data.type != JsonType.Int)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold an int");
            }
            return data.inst_int;
        }

        public static explicit operator long(JsonData data)
        {
            if (data.type != JsonType.Long && data.type != JsonType.Int)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold a long");
            }
            return data.type == JsonType.Long ? data.inst_long : data.inst_int;
        }

        public static explicit operator string(JsonData data)
        {
            if (data.type != JsonType.String)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold a string");
            }
            return data.inst_string;
        }
        #endregion

        #region ICollection Methods
        int ICollection.Count
        {
            get { return Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { return EnsureCollection().IsSynchronized; }
        }

        object ICollection.SyncRoot
        {
            get { return EnsureCollection().SyncRoot; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            EnsureCollection().CopyTo(array, index);
        }
        #endregion

        #region IDictionary Methods
        bool IDictionary.IsFixedSize
        {
            get { return false; }
        }

        bool IDictionary.IsReadOnly
        {
            get { return false; }
        }

        ICollection IDictionary.Keys
        {
            get
            {
                EnsureDictionary();
                List<string> keys = new List<string>(object_list.Count);
                foreach (KeyValuePair<string, JsonData> entry in object_list)
                {
                    keys.Add(entry.Key);
                }
                return keys;
            }
        }

        ICollection IDictionary.Values
        {
            get
            {
                EnsureDictionary();
                List<JsonData> values = new List<JsonData>(object_list.Count);
                foreach (KeyValuePair<string, JsonData> entry in object_list)
                {
                    values.Add(entry.Value);
                }
                return values;
            }
        }

        object IDictionary.this[object key]
        {
            get
            {
                EnsureDictionary();
                string name = key as string;
                JsonData value;
                // A null key yields null here, whereas LitJson's dictionary lookup throws
                // ArgumentNullException for it.
                if (name != null && inst_object.TryGetValue(name, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                if (!(key is string))
                {
                    throw new ArgumentException("The key has to be a string");
                }
                this[(string)key] = ToJsonData(value);
            }
        }

        void IDictionary.Add(object key, object value)
        {
            JsonData data = ToJsonData(value);
            EnsureDictionary();
            string name = (string)key;
            BeginChange();
            try
            {
                inst_object.Add(name, data);
                object_list.Add(new KeyValuePair<string, JsonData>(name, data));
            }
            finally
            {
                EndChange();
            }
        }

        void IDictionary.Clear()
        {
            EnsureDictionary();
            BeginChange();
            try
            {
                inst_object.Clear();
                object_list.Clear();
            }
            finally
            {
                EndChange();
            }
        }

        bool IDictionary.Contains(object key)
        {
            EnsureDictionary();
            string name = key as string;
            // A null key gives false here, whereas LitJson hands it to its dictionary, whose
            // IDictionary.Contains throws ArgumentNullException.
            return name != null && inst_object.ContainsKey(name);
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return ((IOrderedDictionary)this).GetEnumerator();
        }

        void IDictionary.Remove(object key)
        {
            EnsureDictionary();
            string name = key as string;
            if (name == null || !inst_object.ContainsKey(name))
            {
                return;
            }
            BeginChange();
            try
            {
                RemoveProperty(name);
            }
            finally
            {
                EndChange();
            }
        }
        #endregion

        #region IEnumerable Methods
        IEnumerator IEnumerable.GetEnumerator()
        {
            return EnsureCollection().GetEnumerator();
        }
        #endregion

        #region IJsonWrapper Methods
        bool IJsonWrapper.GetBoolean()
        {
            if (type != JsonType.Boolean)
            {
                throw new InvalidOperationException("JsonData instance doesn't hold a boolean");
            }
            return inst_boolean;
        }

        double IJsonWrapper.GetDouble()
        {
            if (type != JsonType.Double)
            {
                throw new InvalidOperationException("JsonData instance doesn't hold a double");
            }
            return inst_double;
        }

        int IJsonWrapper.GetInt()
        {
            if (type != JsonType.Int)
            {
                throw new InvalidOperationException("JsonData instance doesn't hold an int");
            }
            return inst_int;
        }

        long IJsonWrapper.GetLong()
        {
            if (type != JsonType.Long)
            {
                throw new InvalidOperationException("JsonData instance doesn't hold a long");
            }
            return inst_long;
        }

        string IJsonWrapper.GetString()
        {
            if (type != JsonType.String)
            {
                throw new InvalidOperationException("JsonData instance doesn't hold a string");
            }
            return inst_string;
        }

        void IJsonWrapper.SetBoolean(bool val)
        {
            BeginChange();
            ResetContainers();
            type = JsonType.Boolean;
            inst_boolean = val;
            EndChange();
        }

        void IJsonWrapper.SetDouble(double val)
        {
            BeginChange();
            ResetContainers();
            type = JsonType.Double;
            inst_double = val;
            EndChange();
        }

        void IJsonWrapper.SetInt(int val)
        {
            BeginChange();
            ResetContainers();
            type = JsonType.Int;
            inst_int = val;
            EndChange();
        }

        void IJsonWrapper.SetLong(long val)
        {
            BeginChange();
            ResetContainers();
            type = JsonType.Long;
            inst_long = val;
            EndChange();
        }

        void IJsonWrapper.SetString(string val)
        {
            BeginChange();
            ResetContainers();
            type = JsonType.String;
            inst_string = val;
            EndChange();
        }

        string IJsonWrapper.ToJson()
        {
            return ToJson();
        }

        void IJsonWrapper.ToJson(JsonWriter writer)
        {
            ToJson(writer);
        }
        #endregion

        #region IList Methods
        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        object IList.this[int index]
        {
            get { return EnsureList()[index]; }
            set
            {
                List<JsonData> list = EnsureList();
                BeginChange();
                try
                {
                    list[index] = ToJsonData(value);
                }
                finally
                {
                    EndChange();
                }
            }
        }

        int IList.Add(object value)
        {
            return Add(value);
        }

        void IList.Clear()
        {
            List<JsonData> list = EnsureList();
            BeginChange();
            list.Clear();
            EndChange();
        }

        bool IList.Contains(object value)
        {
            // The value is wrapped in JsonData before the search, so a plain 5 can match an
            // element equal to 5; LitJson passes the value to its list unwrapped, where only a
            // JsonData can match.
            return EnsureList().Contains(ToJsonData(value));
        }

        int IList.IndexOf(object value)
        {
            // The value is wrapped as in Contains, whereas LitJson searches with the value as
            // given, so a plain value gives -1 there.
            return EnsureList().IndexOf(ToJsonData(value));
        }

        void IList.Insert(int index, object value)
        {
            List<JsonData> list = EnsureList();
            BeginChange();
            try
            {
                // Plain values are wrapped before insertion here; LitJson inserts the value
                // unwrapped, so its list rejects anything but a JsonData with an
                // ArgumentException.
                list.Insert(index, ToJsonData(value));
            }
            finally
            {
                EndChange();
            }
        }

        void IList.Remove(object value)
        {
            List<JsonData> list = EnsureList();
            BeginChange();
            try
            {
                // The value is wrapped as in Insert, whereas LitJson removes the value as given,
                // so a plain value removes nothing there.
                list.Remove(ToJsonData(value));
            }
            finally
            {
                EndChange();
            }
        }

        void IList.RemoveAt(int index)
        {
            List<JsonData> list = EnsureList();
            BeginChange();
            try
            {
                list.RemoveAt(index);
            }
            finally
            {
                EndChange();
            }
        }
        #endregion

        #region IOrderedDictionary Methods
        IDictionaryEnumerator IOrderedDictionary.GetEnumerator()
        {
            EnsureDictionary();
            return new OrderedDictionaryEnumerator(object_list.GetEnumerator());
        }

        void IOrderedDictionary.Insert(int idx, object key, object value)
        {
            string property = (string)key;
            JsonData data = ToJsonData(value);
            EnsureDictionary();
            BeginChange();
            try
            {
                // An existing key is removed first, so the key ends up listed once, at idx;
                // LitJson instead sets the key through its indexer and then inserts a further
                // entry at idx, so its ordered list can hold the key twice.
                if (inst_object.ContainsKey(property))
                {
                    RemoveProperty(property);
                }
                object_list.Insert(idx, new KeyValuePair<string, JsonData>(property, data));
                inst_object[property] = data;
            }
            finally
            {
                EndChange();
            }
        }

        void IOrderedDictionary.RemoveAt(int idx)
        {
            EnsureDictionary();
            BeginChange();
            try
            {
                string key = object_list[idx].Key;
                object_list.RemoveAt(idx);
                inst_object.Remove(key);
            }
            finally
            {
                EndChange();
            }
        }

        object IOrderedDictionary.this[int idx]
        {
            get
            {
                EnsureDictionary();
                return object_list[idx].Value;
            }
            set
            {
                EnsureDictionary();
                BeginChange();
                try
                {
                    KeyValuePair<string, JsonData> old_entry = object_list[idx];
                    JsonData data = ToJsonData(value);
                    object_list[idx] = new KeyValuePair<string, JsonData>(old_entry.Key, data);
                    inst_object[old_entry.Key] = data;
                }
                finally
                {
                    EndChange();
                }
            }
        }
        #endregion

        #region Private Methods
        private ICollection EnsureCollection()
        {
            if (type == JsonType.Array)
            {
                return inst_array;
            }
            if (type == JsonType.Object)
            {
                // For an object this returns the ordered key-value list, so Count, enumeration and
                // CopyTo follow insertion order; LitJson returns its dictionary here, though the
                // items are key-value pairs either way.
                return object_list;
            }
            throw new InvalidOperationException("The JsonData instance has to be initialized first");
        }

        private void EnsureDictionary()
        {
            if (type == JsonType.Object)
            {
                return;
            }
            if (type != JsonType.None)
            {
                throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            }
            BeginChange();
            type = JsonType.Object;
            inst_object = new Dictionary<string, JsonData>();
            object_list = new List<KeyValuePair<string, JsonData>>();
            EndChange();
        }

        private List<JsonData> EnsureList()
        {
            if (type == JsonType.Array)
            {
                return inst_array;
            }
            if (type != JsonType.None)
            {
                throw new InvalidOperationException("Instance of JsonData is not a list");
            }
            BeginChange();
            type = JsonType.Array;
            inst_array = new List<JsonData>();
            EndChange();
            return inst_array;
        }

        private void ResetContainers()
        {
            inst_array = null;
            inst_object = null;
            object_list = null;
        }

        private void SetProperty(string prop_name, JsonData value)
        {
            KeyValuePair<string, JsonData> entry = new KeyValuePair<string, JsonData>(prop_name, value);
            if (inst_object.ContainsKey(prop_name))
            {
                for (int i = 0; i < object_list.Count; i++)
                {
                    if (object_list[i].Key == prop_name)
                    {
                        object_list[i] = entry;
                        break;
                    }
                }
            }
            else
            {
                object_list.Add(entry);
            }
            inst_object[prop_name] = value;
        }

        private void RemoveProperty(string prop_name)
        {
            inst_object.Remove(prop_name);
            for (int i = 0; i < object_list.Count; i++)
            {
                if (object_list[i].Key == prop_name)
                {
                    object_list.RemoveAt(i);
                    break;
                }
            }
        }

        private void BeginChange()
        {
            // Marks the instance as changing, so that a cache check running meanwhile on another
            // thread never takes the half-changed value for an unchanged one.
            Volatile.Write(ref stamp, long.MaxValue);
        }

        private void EndChange()
        {
            Volatile.Write(ref stamp, Interlocked.Increment(ref s_clock));
        }

        private bool UnchangedSince(long tick)
        {
            if (Volatile.Read(ref stamp) > tick)
            {
                return false;
            }
            if (type == JsonType.Array)
            {
                List<JsonData> list = inst_array;
                for (int i = 0; i < list.Count; i++)
                {
                    JsonData item = list[i];
                    if (item != null && !item.UnchangedSince(tick))
                    {
                        return false;
                    }
                }
            }
            else if (type == JsonType.Object)
            {
                List<KeyValuePair<string, JsonData>> list = object_list;
                for (int i = 0; i < list.Count; i++)
                {
                    JsonData item = list[i].Value;
                    if (item != null && !item.UnchangedSince(tick))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private string CachedJson()
        {
            JsonCache c = cache;
            if (c == null)
            {
                return null;
            }
            long now = Volatile.Read(ref s_clock);
            if (Volatile.Read(ref c.CheckedAt) == now)
            {
                return c.Json;
            }
            bool unchanged;
            try
            {
                unchanged = UnchangedSince(c.BuiltAt);
            }
            catch (Exception)
            {
                // changed under our feet by another thread
                unchanged = false;
            }
            if (!unchanged)
            {
                return null;
            }
            Volatile.Write(ref c.CheckedAt, now);
            return c.Json;
        }

        internal static JsonData ToJsonData(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            JsonData data = obj as JsonData;
            if (data != null)
            {
                return data;
            }
            return new JsonData(obj);
        }

        private static void WriteJson(JsonData obj, JsonWriter writer)
        {
            if (obj == null)
            {
                writer.Write((string)null);
                return;
            }
            switch (obj.type)
            {
                case JsonType.String:
                    writer.Write(obj.inst_string);
                    return;
                case JsonType.Boolean:
                    writer.Write(obj.inst_boolean);
                    return;
                case JsonType.Double:
                    writer.Write(obj.inst_double);
                    return;
                case JsonType.Int:
                    writer.Write(obj.inst_int);
                    return;
                case JsonType.Long:
                    writer.Write(obj.inst_long);
                    return;
                case JsonType.Array:
                    writer.WriteArrayStart();
                    foreach (JsonData elem in obj.inst_array)
                    {
                        WriteJson(elem, writer);
                    }
                    writer.WriteArrayEnd();
                    return;
                case JsonType.Object:
                    writer.WriteObjectStart();
                    foreach (KeyValuePair<string, JsonData> entry in obj.object_list)
                    {
                        writer.WritePropertyName(entry.Key);
                        WriteJson(entry.Value, writer);
                    }
                    writer.WriteObjectEnd();
                    return;
                default:
                    // An untyped value inside an array or object: LitJson writes nothing there,
                    // which breaks the text; the stand-in writes null so the text reads back.
                    writer.Write((string)null);
                    return;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>Adds to an array; an untyped instance becomes an array. Returns the new index.</summary>
        public int Add(object value)
        {
            JsonData data = ToJsonData(value);
            List<JsonData> list = EnsureList();
            BeginChange();
            try
            {
                list.Add(data);
                return list.Count - 1;
            }
            finally
            {
                EndChange();
            }
        }

        /// <summary>Empties an object or an array (keeping its type); does nothing to other values.</summary>
        public void Clear()
        {
            if (IsObject)
            {
                ((IDictionary)this).Clear();
                return;
            }
            if (IsArray)
            {
                ((IList)this).Clear();
            }
        }

        /// <summary>True when this is an object holding the key. Never changes the instance.</summary>
        public bool Contains(string key)
        {
            return type == JsonType.Object && key != null && inst_object.ContainsKey(key);
        }

        /// <summary>Same as Contains(key).</summary>
        public bool ContainsKey(string key)
        {
            // LitJson's ContainsKey turns an untyped instance into an empty object and throws
            // InvalidOperationException on an array or scalar; this stub only answers false in
            // those cases.
            return Contains(key);
        }

        /// <summary>
        /// Removes a key from an object (KeyNotFoundException if absent) or the first equal element
        /// from an array (containers compare by identity, scalars by value).
        /// </summary>
        public bool Remove(object obj)
        {
            if (IsObject)
            {
                string key = (string)obj;
                if (!inst_object.ContainsKey(key))
                {
                    throw new KeyNotFoundException("The specified key was not found in the JsonData object.");
                }
                BeginChange();
                try
                {
                    RemoveProperty(key);
                    return true;
                }
                finally
                {
                    EndChange();
                }
            }
            if (IsArray)
            {
                BeginChange();
                try
                {
                    return inst_array.Remove(ToJsonData(obj));
                }
                finally
                {
                    EndChange();
                }
            }
            throw new InvalidOperationException("Instance of JsonData is not an object or a list.");
        }

        public bool Equals(JsonData x)
        {
            if ((object)x == null)
            {
                return false;
            }
            if (x.type != type)
            {
                bool bothIntegers = (x.type == JsonType.Int || x.type == JsonType.Long)
                    && (type == JsonType.Int || type == JsonType.Long);
                if (!bothIntegers)
                {
                    return false;
                }
            }
            switch (type)
            {
                case JsonType.None:
                    return true;
                case JsonType.Object:
                    return ReferenceEquals(inst_object, x.inst_object);
                case JsonType.Array:
                    return ReferenceEquals(inst_array, x.inst_array);
                case JsonType.String:
                    return string.Equals(inst_string, x.inst_string);
                case JsonType.Int:
                    return x.IsLong ? x.inst_long == inst_int : x.inst_int == inst_int;
                case JsonType.Long:
                    return x.IsLong ? x.inst_long == inst_long : x.inst_int == inst_long;
                case JsonType.Double:
                    return inst_double.Equals(x.inst_double);
                case JsonType.Boolean:
                    return inst_boolean == x.inst_boolean;
            }
            return false;
        }

        public JsonType GetJsonType()
        {
            return type;
        }

        /// <summary>Gives the instance a type; a new object or array starts empty.</summary>
        public void SetJsonType(JsonType type)
        {
            if (this.type == type)
            {
                return;
            }
            BeginChange();
            ResetContainers();
            switch (type)
            {
                case JsonType.Object:
                    inst_object = new Dictionary<string, JsonData>();
                    object_list = new List<KeyValuePair<string, JsonData>>();
                    break;
                case JsonType.Array:
                    inst_array = new List<JsonData>();
                    break;
                case JsonType.String:
                    inst_string = default(string);
                    break;
                case JsonType.Int:
                    inst_int = default(int);
                    break;
                case JsonType.Long:
                    inst_long = default(long);
                    break;
                case JsonType.Double:
                    inst_double = default(double);
                    break;
                case JsonType.Boolean:
                    inst_boolean = default(bool);
                    break;
            }
            this.type = type;
            EndChange();
        }

        /// <summary>Compact JSON text; "" for an instance that was never given a type.</summary>
        public string ToJson()
        {
            if (type == JsonType.None)
            {
                return string.Empty;
            }
            // LitJson also keeps the built text but drops it only when this instance itself
            // changes, so an edit to a nested value can leave its old text in place; this stub
            // rebuilds whenever this instance or any value below it carries a newer change stamp.
            string json = CachedJson();
            if (json != null)
            {
                return json;
            }
            long builtAt = Volatile.Read(ref s_clock);
            JsonWriter writer = new JsonWriter();
            writer.Validate = false;
            WriteJson(this, writer);
            json = writer.ToString();
            cache = new JsonCache(json, builtAt);
            return json;
        }

        public void ToJson(JsonWriter writer)
        {
            bool old_validate = writer.Validate;
            writer.Validate = false;
            if (type == JsonType.None && writer.IsAtTopLevel)
            {
                // as ToJson(): nothing at all for an untyped instance
            }
            else
            {
                WriteJson(this, writer);
            }
            writer.Validate = old_validate;
        }

        /// <summary>The plain value of a scalar; "JsonData object"/"JsonData array" for containers.</summary>
        public override string ToString()
        {
            switch (type)
            {
                case JsonType.Array:
                    return "JsonData array";
                case JsonType.Boolean:
                    return inst_boolean.ToString();
                case JsonType.Double:
                    return inst_double.ToString(CultureInfo.InvariantCulture);
                case JsonType.Int:
                    return inst_int.ToString(CultureInfo.InvariantCulture);
                case JsonType.Long:
                    return inst_long.ToString(CultureInfo.InvariantCulture);
                case JsonType.Object:
                    return "JsonData object";
                case JsonType.String:
                    return inst_string;
            }
            return "Uninitialized JsonData";
        }
        #endregion
    }

    internal class OrderedDictionaryEnumerator : IDictionaryEnumerator
    {
        private readonly IEnumerator<KeyValuePair<string, JsonData>> list_enumerator;

        public OrderedDictionaryEnumerator(IEnumerator<KeyValuePair<string, JsonData>> enumerator)
        {
            list_enumerator = enumerator;
        }

        public object Current
        {
            get { return Entry; }
        }

        public DictionaryEntry Entry
        {
            get
            {
                KeyValuePair<string, JsonData> curr = list_enumerator.Current;
                return new DictionaryEntry(curr.Key, curr.Value);
            }
        }

        public object Key
        {
            get { return list_enumerator.Current.Key; }
        }

        public object Value
        {
            get { return list_enumerator.Current.Value; }
        }

        public bool MoveNext()
        {
            return list_enumerator.MoveNext();
        }

        public void Reset()
        {
            list_enumerator.Reset();
        }
    }
}
