/*
 * Wrapper structs for JSON values that need checking or special output, each except
 * BooleanOrString paired with a Newtonsoft JsonConverter. HexColor holds only text that
 * System.Drawing.ColorTranslator.FromHtml accepts. RawString holds any non-null text, and its
 * converter writes that text into the JSON unquoted. DoubleOrString holds the text of a float or a
 * string and is written with a dot as the decimal separator. The structs convert implicitly from
 * string. The HexColor and DoubleOrString readers run that conversion inside try/catch, so text
 * that fails validation becomes a default struct with a null Value instead of raising an error.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ControleHTML_Demo._Formulario
{
    public struct HexColor
    {
        private readonly string _Value;
        public string Value { get { return _Value; } }

        public HexColor(string value)
        {
            // A struct constructor must assign every field, so _Value starts as null;
            // default(HexColor) also carries a null Value.
            _Value = null;
            if (ValidaCorInformada(value)) _Value = value;
            else throw new InvalidCastException("Valor informado não representa uma cor hexadecimal");
        }

        private bool ValidaCorInformada(string value)
        {
            try
            {
                // The parsed colour is discarded: what matters is whether FromHtml throws, and any
                // exception counts as invalid.
                System.Drawing.ColorTranslator.FromHtml(value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Lets a plain string stand wherever a HexColor is expected; an invalid string throws
        /// InvalidCastException at the conversion.
        /// </summary>
        public static implicit operator HexColor(string value) => new HexColor(value);
    }

    public class HexColorConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Plain arrays and arrays with nullable elements are both written as a JSON array of
            // strings, one element's Value each.
            if (value == null) serializer.Serialize(writer, null);
            else if (value.GetType() == typeof(HexColor[]) || value.GetType() == typeof(HexColor?[]))
            {
                string[] outPut = new string[1];

                if (value.GetType() == typeof(HexColor[])) outPut = new string[(value as HexColor[]).Length];
                else outPut = new string[(value as HexColor?[]).Length];

                int x = 0;
                if (value.GetType() == typeof(HexColor[]))
                    for (x = 0; x < outPut.Length; x++) outPut[x] = (value as HexColor[])[x].Value;
                else
                    for (x = 0; x < outPut.Length; x++) outPut[x] = (value as HexColor?[])[x].GetValueOrDefault("").Value;

                serializer.Serialize(writer, outPut);
            }
            else
            {
                // Casting to HexColor? unwraps a boxed HexColor; any other object falls back to
                // the converted fallback text.
                string retorno = (value as HexColor?).GetValueOrDefault("").Value;
                serializer.Serialize(writer, retorno);
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.StartArray)
            {
                string[] textos = serializer.Deserialize<string[]>(reader);
                // Only a HexColor?[] target keeps JSON nulls as null elements; for HexColor[],
                // each null goes through LeCor and comes back as a colour with a null Value.
                if (objectType == typeof(HexColor?[])) return textos.Select(t => t == null ? (HexColor?)null : LeCor(t)).ToArray();
                return textos.Select(t => LeCor(t)).ToArray();
            }

            // The cast to string expects the token to be a string or null.
            return LeCor((string)reader.Value);
        }

        private static HexColor LeCor(string texto)
        {
            // If the text read fails validation, the exception is swallowed and a colour with a
            // null Value is returned.
            HexColor retorno = default(HexColor);
            try
            {
                retorno = texto;
            }
            catch { }
            return retorno;
        }

        private readonly Type[] _Tipos = { typeof(HexColor), typeof(HexColor?), typeof(HexColor[]), typeof(HexColor?[]) };
        /// <summary>
        /// Matches exact types only, so a List&lt;HexColor&gt; member, for example, is not handled
        /// by this converter.
        /// </summary>
        public override bool CanConvert(Type objectType) => _Tipos.Any((Type t) => t == objectType);
    }

    public struct RawString
    {
        private readonly string _Value;
        public string Value { get { return _Value; } }

        public RawString(string value)
        {
            _Value = null;
            // Any non-null text is accepted, including text that is not valid JSON.
            if (value != null) _Value = value;
            else throw new InvalidCastException("Valor informado não representa uma string");
        }

        public static implicit operator RawString(string value) => new RawString(value);
    }

    public class RawStringConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null) serializer.Serialize(writer, null);
            else
            {
                string retorno = (value as RawString?).GetValueOrDefault("").Value.ToString();
                // WriteRawValue copies the text into the output without quotes or escaping, so the
                // Value must already be valid JSON; a stored {"a":1} is written as a nested
                // object, not as a string.
                writer.WriteRawValue(retorno);
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The cast expects the token to be a string or null; a null token gives a null result
            // instead of a RawString.
            string texto = (string)reader.Value;

            // Returns a RawString, or null when the read value is null.
            if (texto == null) return null;
            return new RawString(texto);
        }

        private readonly Type[] _Tipos = { typeof(RawString), typeof(RawString?) };
        public override bool CanConvert(Type objectType) => _Tipos.Any((Type t) => t == objectType);
    }

    public struct DoubleOrString
    {
        private readonly string _Value;
        public string Value { get { return _Value; } }

        public DoubleOrString(dynamic value)
        {
            _Value = null;
            // With dynamic, the checks use the runtime type. Only float and string pass, so a
            // double, an int or null throws InvalidCastException. A float is stored through its
            // culture-dependent ToString, so 1.5f becomes "1,5" under a comma-decimal culture.
            if (value is float || value is string) _Value = value.ToString();
            else throw new InvalidCastException("Valor informado não representa um float ou uma string");
        }

        /// <summary>
        /// Only string has an implicit conversion; a float has to go through the constructor.
        /// </summary>
        public static implicit operator DoubleOrString(string value) => new DoubleOrString(value);
    }

    public class DoubleOrStringConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null) serializer.Serialize(writer, null);
            else if (value.GetType() == typeof(DoubleOrString[]) || value.GetType() == typeof(DoubleOrString?[]))
            {
                string[] outPut = new string[1];

                if (value.GetType() == typeof(DoubleOrString[])) outPut = new string[(value as DoubleOrString[]).Length];
                else outPut = new string[(value as DoubleOrString?[]).Length];

                int x = 0;
                if (value.GetType() == typeof(DoubleOrString[]))
                    for (x = 0; x < outPut.Length; x++) outPut[x] = (value as DoubleOrString[])[x].Value ?? "";
                else
                    for (x = 0; x < outPut.Length; x++) outPut[x] = (value as DoubleOrString?[])[x].GetValueOrDefault("").Value ?? "";

                // Commas become dots, so an element "1,5" is written as "1.5"; the array always
                // holds JSON strings, never numbers.
                serializer.Serialize(writer, outPut.Select(s => s.Replace(",", ".")).ToArray());
            }
            else
            {
                string aux = (value as DoubleOrString?).GetValueOrDefault("").Value ?? "";
                dynamic retorno;
                try
                {
                    // Parsing dot-decimal text and re-printing with the current culture normalizes
                    // the number text before the comma is swapped. Text that is not a number is
                    // left untouched apart from that swap.
                    retorno = float.Parse(aux, NumberStyles.Float, CultureInfo.InvariantCulture);
                }
                catch
                {
                    retorno = aux;
                }

                // Both branches end as a JSON string. The text "3.50" parses to 3.5 and is written
                // as "3.5" whatever the culture's separator. The text "abc" fails the parse and is
                // written unchanged.
                serializer.Serialize(writer, retorno.ToString().Replace(",", "."));
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.StartArray)
            {
                string[] textos = serializer.Deserialize<string[]>(reader);
                // As with HexColor, only a nullable-element target keeps JSON nulls; a plain array
                // gets default values with a null Value.
                if (objectType == typeof(DoubleOrString?[])) return textos.Select(t => t == null ? (DoubleOrString?)null : LeValor(t)).ToArray();
                return textos.Select(t => LeValor(t)).ToArray();
            }

            // Number tokens are first turned into text with the invariant culture, so 2.5 becomes
            // "2.5" and then passes as a string.
            return LeValor(reader.Value == null ? null : Convert.ToString(reader.Value, CultureInfo.InvariantCulture));
        }

        private static DoubleOrString LeValor(string texto)
        {
            // Text the constructor rejects, such as null, leaves the default value, whose Value is
            // null.
            DoubleOrString retorno = default(DoubleOrString);
            try
            {
                retorno = texto;
            }
            catch { }
            return retorno;
        }

        private readonly Type[] _Tipos = { typeof(DoubleOrString), typeof(DoubleOrString?), typeof(DoubleOrString[]), typeof(DoubleOrString?[]) };
        public override bool CanConvert(Type objectType) => _Tipos.Any((Type t) => t == objectType);
    }

    public struct BooleanOrString
    {
        private readonly string _Value;
        public string Value { get { return _Value; } }

        public BooleanOrString(dynamic value)
        {
            _Value = null;
            // A bool is stored through ToString, so true becomes "True".
            if (value is bool || value is string) _Value = value.ToString();
            else throw new InvalidCastException("Valor informado não representa um bool ou uma string");
        }

        public static implicit operator BooleanOrString(string value) => new BooleanOrString(value);
    }
}
