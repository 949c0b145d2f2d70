/*
 * Newtonsoft.Json converter that writes bool and bool? values as the strings "Sim" or "Não" and
 * reads them back. When writing, any non-null value that is not true becomes "Não". When reading,
 * blank text gives null, and any other text except "sim" (in any casing) gives false.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

public class BooleanSimNaoConverter : JsonConverter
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
            string resultado = "Não";
            try
            {
                // A non-bool object gives a null bool? here, so it falls through and is written as
                // "Não".
                if ((value as Boolean?).HasValue)
                {
                    if ((value as Boolean?).Value)
                    {
                        resultado = "Sim";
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
                if (value.ToLower() == "sim")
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
        // Returns a boxed bool?: "SIM" gives true, "talvez" gives false, and "  " gives null.
        return resultado;
    }

    public override bool CanConvert(Type objectType)
    {
        return _Tipos.Any(t => t == objectType);
    }
}
