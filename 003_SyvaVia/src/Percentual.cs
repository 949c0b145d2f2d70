/*
 * Wraps a percentage held as an sbyte? that must lie between 0 and 100, and converts it to and
 * from JSON strings ending in "%", either alone or in arrays. The constructor throws
 * InvalidCastException outside that range and also for null. When writing, the converter emits
 * each value's number followed by "%" and uses 100 for null nullable entries. When reading, it
 * strips trailing "%" signs and parses, giving null when parsing or the range check fails.
 */
using System.Linq;
using Newtonsoft.Json;

public struct Percentual
{
    readonly sbyte? _Value;
    public sbyte? Value
    {
        get { return _Value; }
    }

    public Percentual(sbyte? value)
    {
        _Value = null;
        // With null, both lifted comparisons are false, so null throws just as 101 does. Only
        // default(Percentual) can still hold a null Value.
        if ((value >= 0) && (value <= 100))
        {
            this._Value = value;
        }
        else throw new System.InvalidCastException("Valor informado deve ser entre 0 e 100");
    }

    public static implicit operator Percentual(sbyte? value)
    {
        return new Percentual(value);
    }
}

public class PercentualConverter : JsonConverter
{
    readonly System.Type[] _Tipos = new[] {
        typeof(Percentual),
        typeof(Percentual?),
        typeof(Percentual[]),
        typeof(Percentual?[])
    };

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value == null)
        {
            serializer.Serialize(writer, null);
        }
        else
        {
            string[] resultado = new string[1];
            if ((value.GetType() == typeof(Percentual[])) || (value.GetType() == typeof(Percentual?[])))
            {
                if (value.GetType() == typeof(Percentual[]))
                {
                    Percentual[] lista = value as Percentual[];
                    resultado = new string[lista.Length];
                    for (int i = 0; i < resultado.Length; i++)
                    {
                        // A default Percentual has a null Value, whose ToString is empty, so it is
                        // written as just "%".
                        resultado[i] = lista[i].Value.ToString() + "%";
                    }
                }
                else
                {
                    Percentual?[] lista = value as Percentual?[];
                    resultado = new string[lista.Length];
                    for (int i = 0; i < resultado.Length; i++)
                    {
                        // Null entries are written as "100%", because the 100 reaches Percentual
                        // through the implicit conversion from sbyte?.
                        resultado[i] = lista[i].GetValueOrDefault(100).Value.ToString() + "%";
                    }
                }
                serializer.Serialize(writer, resultado);
            }
            else
            {
                // A non-Percentual object also gives null here and is written as "100%".
                resultado[0] = (value as Percentual?).GetValueOrDefault(100).Value.ToString() + "%";
                serializer.Serialize(writer, resultado[0]);
            }
        }
    }

    public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
    {
        // Expects a number string such as "25" or "25%"; a trailing "%" sign is ignored.
        if (reader.TokenType == JsonToken.StartArray)
        {
            // Each string goes through LerPercentual. A null element throws inside it and becomes
            // a null item.
            Percentual?[] itens = serializer.Deserialize<string[]>(reader).Select(LerPercentual).ToArray();
            if (objectType == typeof(Percentual[]))
            {
                // For a non-nullable target array, the null items become default(Percentual),
                // whose Value is null.
                return itens.Select(p => p.GetValueOrDefault()).ToArray();
            }
            return itens;
        }
        return LerPercentual((string)reader.Value);
    }

    private static Percentual? LerPercentual(string value)
    {
        // TrimEnd removes every trailing sign, so "25%%" reads as 25. Inputs such as "150", "-1"
        // or "abc" throw and give null.
        try { return new Percentual(sbyte.Parse(value.TrimEnd('%'))); }
        catch { return null; }
    }

    public override bool CanConvert(System.Type objectType)
    {
        return _Tipos.Any(t => t == objectType);
    }
}
