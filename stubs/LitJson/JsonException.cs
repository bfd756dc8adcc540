// Stand-in for LitJson, written on System.Text.Json: the exception LitJson throws for bad JSON
// text and for values the mapper cannot convert.
using System;

namespace LitJson
{
    public class JsonException : ApplicationException
    {
        public JsonException() : base() { }

        public JsonException(string message) : base(message) { }

        public JsonException(string message, Exception innerException) : base(message, innerException) { }

        internal JsonException(JsonToken token) : base(string.Format("Invalid token '{0}' in input string", token)) { }
    }
}
