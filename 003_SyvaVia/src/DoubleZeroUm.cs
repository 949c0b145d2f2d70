/*
 * Wraps a double that must lie in the closed range 0 to 1, and converts it to and from JSON
 * numbers, either alone or in arrays. The constructor throws InvalidCastException outside the
 * range, and the implicit conversion from double goes through that constructor.
 * DoubleZeroUmConverter writes arrays as plain double arrays and writes single values as raw
 * numbers with a dot as the decimal separator. When reading, it parses with the invariant culture
 * and turns any unparsable or out-of-range value into null, or into 0 for a non-nullable array.
 */
using System.Linq;
using Newtonsoft.Json;

public struct DoubleZeroUm
{
    readonly double _Value;
    public double Value
    {
        get { return _Value; }
    }

    public DoubleZeroUm(dynamic value)
    {
        _Value = 0d;
        // The comparisons are bound at run time, so value must support >= and <= against an int.
        // NaN fails both tests and throws.
        if ((value >= 0) && (value <= 1))
        {
            this._Value = (double)value;
        }
        else throw new System.InvalidCastException("Valor informado deve ser entre 0 e 1");
    }

    public static implicit operator DoubleZeroUm(double value)
    {
        return new DoubleZeroUm(value);
    }
}

public class DoubleZeroUmConverter : JsonConverter
{
    readonly System.Type[] _Tipos = new[] {
        typeof(DoubleZeroUm),
        typeof(DoubleZeroUm?),
        typeof(DoubleZeroUm[]),
        typeof(DoubleZeroUm?[])
    };

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value == null)
        {
            serializer.Serialize(writer, null);
        }
        else
        {
            if ((value.GetType() == typeof(DoubleZeroUm[])) || (value.GetType() == typeof(DoubleZeroUm?[])))
            {
                DoubleZeroUm[] resultado = new DoubleZeroUm[1];
                if (value.GetType() == typeof(DoubleZeroUm[]))
                {
                    DoubleZeroUm[] lista = value as DoubleZeroUm[];
                    resultado = new DoubleZeroUm[lista.Length];
                    for (int i = 0; i < resultado.Length; i++)
                    {
                        resultado[i] = lista[i];
                    }
                }
                else
                {
                    DoubleZeroUm?[] lista = value as DoubleZeroUm?[];
                    resultado = new DoubleZeroUm[lista.Length];
                    for (int i = 0; i < resultado.Length; i++)
                    {
                        // A null entry becomes default(DoubleZeroUm), whose Value is 0.
                        resultado[i] = lista[i].GetValueOrDefault();
                    }
                }
                // Projecting to double[] lets the serializer write an ordinary JSON array of
                // numbers.
                serializer.Serialize(writer, resultado.Select(r => r.Value).ToArray());
            }
            else
            {
                // A non-DoubleZeroUm object yields the default value, so it is written as 0.
                string resultado = (value as DoubleZeroUm?).GetValueOrDefault().Value.ToString();
                double valor = 0d;
                try
                {
                    valor = double.Parse(resultado);
                }
                catch { }
                // The text is formatted in the current culture, and any comma is then swapped for
                // a dot. For example, 0,25 under a comma-decimal culture becomes the raw token
                // 0.25.
                writer.WriteRawValue(valor.ToString().Replace(",", "."));
            }
        }
    }

    public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.StartArray)
        {
            // Each element is read as double? and checked, so 1.5 or null in the array becomes a
            // null item.
            DoubleZeroUm?[] itens = serializer.Deserialize<double?[]>(reader).Select(d => LerDoubleZeroUm(d)).ToArray();
            if (objectType == typeof(DoubleZeroUm[]))
            {
                // For a non-nullable target array, the null items become 0.
                return itens.Select(d => d.GetValueOrDefault()).ToArray();
            }
            return itens;
        }
        return LerDoubleZeroUm(reader.Value);
    }

    private static DoubleZeroUm? LerDoubleZeroUm(object value)
    {
        try { return new DoubleZeroUm(System.Convert.ToDouble(value ?? string.Empty, System.Globalization.CultureInfo.InvariantCulture)); }
        catch { return null; }
    }

    public override bool CanConvert(System.Type objectType)
    {
        return _Tipos.Any(t => t == objectType);
    }
}
