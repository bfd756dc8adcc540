// Stand-in for LitJson, written on System.Text.Json: the JsonType and JsonToken enums.
namespace LitJson
{
    /// <summary>The kind of value a JsonData holds. None until something gives it a type.</summary>
    public enum JsonType
    {
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }

    /// <summary>The tokens a JsonReader hands out, one per Read().</summary>
    public enum JsonToken
    {
        None,
        ObjectStart,
        PropertyName,
        ObjectEnd,
        ArrayStart,
        ArrayEnd,
        Int,
        Long,
        Double,
        String,
        Boolean,
        Null
    }
}
