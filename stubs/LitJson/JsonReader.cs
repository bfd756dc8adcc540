// Stand-in for LitJson, written on System.Text.Json: JsonReader, which hands out JSON text as
// LitJson's tokens (one per Read()), tokenized with System.Text.Json's Utf8JsonReader. Numbers
// keep LitJson's kinds: a number with '.', 'e' or 'E' is a double, else an int when it fits,
// else a long, else a double.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    public class JsonReader
    {
        private struct Item
        {
            public JsonToken Token;
            public object Value;
            public bool EndsJson;
        }

        private TextReader reader;
        private string text;
        private List<Item> items;
        private int position;
        private bool end_of_input;
        private bool end_of_json;
        private JsonToken token;
        private object token_value;

        public bool AllowComments { get; set; }
        /// <summary>
        /// This is never read in this stub. Utf8JsonReader rejects single-quoted strings, so they
        /// throw JsonException even when this is true, unlike LitJson, which accepts them by
        /// default.
        /// </summary>
        public bool AllowSingleQuotedStrings { get; set; }
        public bool SkipNonMembers { get; set; }
        public bool EndOfInput { get { return end_of_input; } }
        public bool EndOfJson { get { return end_of_json; } }
        public JsonToken Token { get { return token; } }
        public object Value { get { return token_value; } }

        public JsonReader(string json_text)
        {
            if (json_text == null)
            {
                throw new ArgumentNullException("json_text");
            }
            text = json_text;
            Init();
        }

        public JsonReader(TextReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            this.reader = reader;
            Init();
        }

        private void Init()
        {
            AllowComments = true;
            AllowSingleQuotedStrings = true;
            SkipNonMembers = true;
            token = JsonToken.None;
        }

        public void Close()
        {
            if (end_of_input)
            {
                return;
            }
            end_of_input = true;
            end_of_json = true;
            if (reader != null)
            {
                // This stub disposes the TextReader the caller passed in. LitJson disposes only
                // the StringReader it creates itself from a string and leaves a caller's
                // TextReader open.
                reader.Dispose();
                reader = null;
            }
        }

        /// <summary>Moves to the next token; false when the input is used up.</summary>
        public bool Read()
        {
            if (end_of_input)
            {
                return false;
            }
            if (items == null)
            {
                Tokenize();
            }
            if (position >= items.Count)
            {
                end_of_input = true;
                end_of_json = true;
                token = JsonToken.None;
                token_value = null;
                return false;
            }
            Item item = items[position++];
            token = item.Token;
            token_value = item.Value;
            end_of_json = item.EndsJson;
            return true;
        }

        private void Tokenize()
        {
            if (text == null)
            {
                text = reader.ReadToEnd();
            }
            items = new List<Item>();
            if (text.Length > 0 && text[0] == '\uFEFF')
            {
                text = text.Substring(1);
            }
            if (text.Trim().Length == 0)
            {
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            JsonReaderOptions options = new JsonReaderOptions
            {
                AllowTrailingCommas = true,
                CommentHandling = AllowComments ? JsonCommentHandling.Skip : JsonCommentHandling.Disallow,
                MaxDepth = 4096
            };
            // The whole text is tokenized at the first Read with isFinalBlock set. Any syntax
            // error therefore throws there, even if it lies after the first value, and a second
            // JSON value following the first throws. LitJson reads lazily and can read consecutive
            // JSON values from one input. AllowComments is also read only at this point, so
            // changing it after the first Read has no effect.
            Utf8JsonReader r = new Utf8JsonReader(bytes, true, new JsonReaderState(options));
            try
            {
                while (r.Read())
                {
                    Item item = new Item();
                    switch (r.TokenType)
                    {
                        case JsonTokenType.StartObject:
                            item.Token = JsonToken.ObjectStart;
                            break;
                        case JsonTokenType.EndObject:
                            item.Token = JsonToken.ObjectEnd;
                            break;
                        case JsonTokenType.StartArray:
                            item.Token = JsonToken.ArrayStart;
                            break;
                        case JsonTokenType.EndArray:
                            item.Token = JsonToken.ArrayEnd;
                            break;
                        case JsonTokenType.PropertyName:
                            item.Token = JsonToken.PropertyName;
                            item.Value = r.GetString();
                            break;
                        case JsonTokenType.String:
                            item.Token = JsonToken.String;
                            item.Value = r.GetString();
                            break;
                        case JsonTokenType.Number:
                            ReadNumber(Encoding.UTF8.GetString(r.ValueSpan), ref item);
                            break;
                        case JsonTokenType.True:
                            item.Token = JsonToken.Boolean;
                            item.Value = true;
                            break;
                        case JsonTokenType.False:
                            item.Token = JsonToken.Boolean;
                            item.Value = false;
                            break;
                        case JsonTokenType.Null:
                            item.Token = JsonToken.Null;
                            break;
                        default:
                            continue;
                    }
                    item.EndsJson = r.CurrentDepth == 0 && item.Token != JsonToken.ObjectStart
                        && item.Token != JsonToken.ArrayStart;
                    items.Add(item);
                }
            }
            catch (System.Text.Json.JsonException e)
            {
                throw new JsonException("Invalid JSON text: " + e.Message, e);
            }
        }

        private static void ReadNumber(string number, ref Item item)
        {
            if (number.IndexOf('.') != -1 || number.IndexOf('e') != -1 || number.IndexOf('E') != -1)
            {
                double d;
                if (double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    item.Token = JsonToken.Double;
                    item.Value = d;
                    return;
                }
            }
            int n_int;
            if (int.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out n_int))
            {
                item.Token = JsonToken.Int;
                item.Value = n_int;
                return;
            }
            long n_long;
            if (long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out n_long))
            {
                item.Token = JsonToken.Long;
                item.Value = n_long;
                return;
            }
            item.Token = JsonToken.Double;
            item.Value = double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
