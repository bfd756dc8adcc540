// Stand-in for LitJson, written on System.Text.Json: JsonWriter, which builds JSON text by plain
// string building, as LitJson's does: compact by default, strings with characters outside
// printable ASCII written as \uXXXX escapes, doubles always with a decimal point or exponent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace LitJson
{
    public class JsonWriter
    {
        private sealed class Context
        {
            public bool InArray;
            public bool InObject;
            public bool ExpectingValue;
            public int Count;
        }

        private static readonly NumberFormatInfo number_format = NumberFormatInfo.InvariantInfo;

        private readonly StringBuilder inst_string_builder;
        private readonly TextWriter writer;
        private Stack<Context> ctx_stack;
        private Context context;
        private bool has_reached_end;
        private int indentation;

        public int IndentValue { get; set; }
        public bool PrettyPrint { get; set; }
        public TextWriter TextWriter { get { return writer; } }
        public bool Validate { get; set; }
        public bool LowerCaseProperties { get; set; }

        internal bool IsAtTopLevel { get { return ctx_stack.Count == 1; } }

        public JsonWriter() : this(new StringBuilder())
        {
        }

        public JsonWriter(StringBuilder sb)
        {
            inst_string_builder = sb;
            writer = new StringWriter(sb, CultureInfo.InvariantCulture);
            Init();
        }

        public JsonWriter(TextWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            this.writer = writer;
            Init();
        }

        private void Init()
        {
            IndentValue = 4;
            PrettyPrint = false;
            Validate = true;
            LowerCaseProperties = false;
            ctx_stack = new Stack<Context>();
            context = new Context();
            ctx_stack.Push(context);
            has_reached_end = false;
            indentation = 0;
        }

        public void Reset()
        {
            ctx_stack.Clear();
            context = new Context();
            ctx_stack.Push(context);
            has_reached_end = false;
            indentation = 0;
            if (inst_string_builder != null)
            {
                inst_string_builder.Remove(0, inst_string_builder.Length);
            }
        }

        public override string ToString()
        {
            if (inst_string_builder == null)
            {
                return string.Empty;
            }
            return inst_string_builder.ToString();
        }

        #region Values
        public void Write(bool boolean)
        {
            BeforeValue();
            writer.Write(boolean ? "true" : "false");
            AfterValue();
        }

        public void Write(decimal number)
        {
            BeforeValue();
            writer.Write(number.ToString(number_format));
            AfterValue();
        }

        public void Write(double number)
        {
            BeforeValue();
            string str = number.ToString("R", number_format);
            writer.Write(str);
            if (str.IndexOf('.') == -1 && str.IndexOf('E') == -1)
            {
                writer.Write(".0");
            }
            AfterValue();
        }

        public void Write(float number)
        {
            BeforeValue();
            string str = number.ToString("R", number_format);
            writer.Write(str);
            if (str.IndexOf('.') == -1 && str.IndexOf('E') == -1)
            {
                writer.Write(".0");
            }
            AfterValue();
        }

        public void Write(int number)
        {
            BeforeValue();
            writer.Write(number.ToString(number_format));
            AfterValue();
        }

        public void Write(long number)
        {
            BeforeValue();
            writer.Write(number.ToString(number_format));
            AfterValue();
        }

        public void Write(ulong number)
        {
            BeforeValue();
            writer.Write(number.ToString(number_format));
            AfterValue();
        }

        /// <summary>A quoted, escaped string; null writes null.</summary>
        public void Write(string str)
        {
            BeforeValue();
            if (str == null)
            {
                writer.Write("null");
            }
            else
            {
                WriteString(writer, str);
            }
            AfterValue();
        }
        #endregion

        #region Structure
        public void WriteArrayStart()
        {
            BeforeValue();
            writer.Write('[');
            context = new Context();
            context.InArray = true;
            ctx_stack.Push(context);
            indentation += IndentValue;
        }

        public void WriteArrayEnd()
        {
            if (Validate && !context.InArray)
            {
                throw new JsonException("Can't close an array here");
            }
            int count = context.Count;
            PopContext();
            if (PrettyPrint && count > 0)
            {
                NewLine();
            }
            writer.Write(']');
            AfterValue();
        }

        public void WriteObjectStart()
        {
            BeforeValue();
            writer.Write('{');
            context = new Context();
            context.InObject = true;
            ctx_stack.Push(context);
            indentation += IndentValue;
        }

        public void WriteObjectEnd()
        {
            if (Validate && (!context.InObject || context.ExpectingValue))
            {
                throw new JsonException("Can't close an object here");
            }
            int count = context.Count;
            PopContext();
            if (PrettyPrint && count > 0)
            {
                NewLine();
            }
            writer.Write('}');
            AfterValue();
        }

        public void WritePropertyName(string property_name)
        {
            if (Validate && (!context.InObject || context.ExpectingValue))
            {
                throw new JsonException("Can't add a property here");
            }
            if (context.Count > 0)
            {
                writer.Write(',');
            }
            if (PrettyPrint)
            {
                NewLine();
            }
            string name = (property_name != null && LowerCaseProperties)
                ? property_name.ToLowerInvariant()
                : property_name;
            WriteString(writer, name ?? string.Empty);
            writer.Write(PrettyPrint ? " : " : ":");
            context.Count++;
            context.ExpectingValue = true;
        }
        #endregion

        #region Private
        private void PopContext()
        {
            if (ctx_stack.Count > 1)
            {
                ctx_stack.Pop();
            }
            context = ctx_stack.Peek();
            indentation -= IndentValue;
            if (indentation < 0)
            {
                indentation = 0;
            }
        }

        private void BeforeValue()
        {
            if (Validate)
            {
                if (has_reached_end)
                {
                    throw new JsonException("A complete JSON symbol has already been written");
                }
                if (context.InObject && !context.ExpectingValue)
                {
                    throw new JsonException("Can't add a value here");
                }
            }
            if (context.InArray)
            {
                if (context.Count > 0)
                {
                    writer.Write(',');
                }
                if (PrettyPrint)
                {
                    NewLine();
                }
                context.Count++;
            }
        }

        private void AfterValue()
        {
            if (context.InObject)
            {
                context.ExpectingValue = false;
            }
            if (ctx_stack.Count == 1)
            {
                has_reached_end = true;
            }
        }

        private void NewLine()
        {
            writer.Write('\n');
            writer.Write(new string(' ', indentation));
        }

        internal static void WriteString(TextWriter w, string str)
        {
            w.Write('"');
            int start = 0;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (c >= 32 && c <= 126 && c != '"' && c != '\\')
                {
                    continue;
                }
                if (i > start)
                {
                    w.Write(str.AsSpan(start, i - start));
                }
                start = i + 1;
                switch (c)
                {
                    case '\n':
                        w.Write("\\n");
                        break;
                    case '\r':
                        w.Write("\\r");
                        break;
                    case '\t':
                        w.Write("\\t");
                        break;
                    case '"':
                        w.Write("\\\"");
                        break;
                    case '\\':
                        w.Write("\\\\");
                        break;
                    case '\f':
                        w.Write("\\f");
                        break;
                    case '\b':
                        w.Write("\\b");
                        break;
                    default:
                        w.Write("\\u");
                        w.Write(((int)c).ToString("X4", CultureInfo.InvariantCulture));
                        break;
                }
            }
            if (str.Length > start)
            {
                w.Write(str.AsSpan(start, str.Length - start));
            }
            w.Write('"');
        }
        #endregion
    }
}
