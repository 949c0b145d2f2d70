/*
 * Newtonsoft.Json converter that writes bool and bool? values as the strings "yes" or "no" and
 * reads them back. When writing, any non-null value that is not true becomes "no". When reading,
 * blank text gives null, and any other text except "yes" (in any casing) gives false.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

public class BooleanYesNoConverter : JsonConverter
{
    readonly System.Type[] _Tipos = new[] {
        typeof(Boolean),
        typeof(Boolean?)
    };

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value == null)
        {
            serializer.Serialize(writer, null);
        }
        else
        {
            string resultado = "no";
            try
            {
                // A non-bool object gives a null bool? here, so it falls through and is written as
                // "no".
                if ((value as Boolean?).HasValue)
                {
                    if ((value as Boolean?).Value)
                    {
                        resultado = "yes";
                    }
                }
            }
            catch { }
            writer.WriteValue(resultado.ToString());
        }
    }

    public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
    {
        // Only a string or null token value passes this cast.
        string value = (string)reader.Value;
        Boolean? resultado = null;
        if (!string.IsNullOrWhiteSpace(value))
        {
            try
            {
                if (value.ToLower() == "yes")
                {
                    resultado = true;
                }
                else
                {
                    resultado = false;
                }
            }
            catch { }
        }
        // Returns a boxed bool?: "YES" gives true, "nope" gives false, and "" gives null.
        return resultado;
    }

    public override bool CanConvert(Type objectType)
    {
        return _Tipos.Any(t => t == objectType);
    }
}
