/*
 * Writes an object's instance fields, public and private, rather than its properties, as one flat
 * JSON object of name and value pairs. Both methods pick the same fields and produce the same
 * text; the async one only awaits the writer calls.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SyvaVia.Backend
{
    public static class JsonUtils
    {
        public static string SerializeFields<T>(T objeto)
        {
            var type = typeof(T);
            // Fields come from the static type T, not the runtime type, and GetFields does not
            // return private fields declared in base classes. The field named
            // _ListaPropriedadesCustom and fields marked [NonSerialized] are left out.
            IEnumerable<FieldInfo> fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.Name != "_ListaPropriedadesCustom" &&
                           (f.Attributes & FieldAttributes.NotSerialized) != FieldAttributes.NotSerialized);

            StringBuilder sb = new StringBuilder();
            using (StringWriter textWriter = new StringWriter(sb))
            using (JsonTextWriter jsonWriter = new JsonTextWriter(textWriter))
            {
                jsonWriter.WriteStartObject();

                foreach (var field in fields)
                {
                    jsonWriter.WritePropertyName(field.Name);
                    // Values go straight to the writer, not through a serializer, so no converters
                    // or JSON attributes apply.
                    jsonWriter.WriteValue(field.GetValue(objeto));
                }
                jsonWriter.WriteEndObject();
            }

            // Both writers are disposed before sb is read, so all their output has been flushed
            // into it.
            return sb.ToString();
        }

        public static async Task<string> SerializeFieldsAsync<T>(T objeto)
        {
            var type = typeof(T);
            IEnumerable<FieldInfo> fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.Name != "_ListaPropriedadesCustom" &&
                           (f.Attributes & FieldAttributes.NotSerialized) != FieldAttributes.NotSerialized);

            StringBuilder stringBuilder = new StringBuilder();
            using (StringWriter textWriter = new StringWriter(stringBuilder))
            using (JsonTextWriter jsonWriter = new JsonTextWriter(textWriter))
            {
                await jsonWriter.WriteStartObjectAsync();

                foreach (var field in fields)
                {
                    await jsonWriter.WritePropertyNameAsync(field.Name);
                    await jsonWriter.WriteValueAsync(field.GetValue(objeto));
                }
                await jsonWriter.WriteEndObjectAsync();
            }

            return stringBuilder.ToString();
        }
    }
}
