/*
 * MembroModel is the outbound shape of a member record, with a fixed country, term dates and
 * documents, while MembroGetModel reads the same record under its raw JSON names.
 * DocumentoMembroGetModel and DocumentosMembroModel are type-and-value document pairs. MembroModel
 * and MembroGetModel themselves use DocumentosModel and DocumentosGetModel instead.
 */
namespace ObteRa.JALDATIX_MODEL
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public partial class MembroModel
    {
        /// <summary>
        /// The names cross over: codigo goes out as the remote id, while the property named id goes
        /// out as externalId.
        /// </summary>
        [JsonProperty("id")]
        public string codigo { get; set; }

        [JsonProperty("name")]
        public string nome { get; set; }

        [JsonProperty("positionId")]
        public string cargoID { get; set; }

        [JsonProperty("externalId")]
        public string id { get; set; }

        [JsonProperty("addressStreet")]
        public string endereco { get; set; }

        [JsonProperty("addressNumber")]
        public string numero { get; set; }

        [JsonProperty("addressComplement")]
        public string complemento { get; set; }
        [JsonProperty("addressDistrict")]
        public string bairro { get; set; }
        [JsonProperty("addressCity")]
        public string cidade { get; set; }
        [JsonProperty("addressState")]
        public string estado { get; set; }
        [JsonProperty("addressZipcode")]
        public string cep { get; set; }
        [JsonProperty("addressCountry")]
        public string pais { get; } = "Brasil";
        /// <summary>
        /// Term dates are plain strings, so their format is not checked here.
        /// </summary>
        [JsonProperty("startAt")]
        public string inicio_mandato { get; set; }
        [JsonProperty("finishAt")]
        public string final_mandato { get; set; }
        [JsonProperty("activated")]
        public bool ativo { get; set; }
        /// <summary>
        /// Uses DocumentosModel, so each document also carries a remote id and an isPrincipal flag.
        /// </summary>
        [JsonProperty("documents")]
        public List<DocumentosModel> documentos { get; set; }
    }

    public partial class MembroGetModel
    {
        public string id { get; set; }

        public string name { get; set; }

        public string positionId { get; set; }

        public string addressStreet { get; set; }

        public string addressNumber { get; set; }

        public string addressComplement { get; set; }

        public string addressDistrict { get; set; }

        public string addressCity { get; set; }

        public string addressState  { get; set; }

        public string addressZipcode { get; set; }

        public string addressCountry { get; set; }

        public string startAt { get; set; }

        public string finishAt { get; set; }

        /// <summary>
        /// A string here, while MembroModel writes this field as a bool.
        /// </summary>
        public string activated { get; set; }

        public List<DocumentosGetModel> documents { get; set; }
    }

    public partial class DocumentoMembroGetModel
    {
        public string type { get; set; }

        public string value { get; set; }
    }

    public partial class DocumentosMembroModel
    {
        /// <summary>
        /// No parameterless constructor, so every instance is built with both a type and a value.
        /// </summary>
        public DocumentosMembroModel(string tipo, string texto)
        {
            this.tipo = tipo;
            this.texto = texto;
        }

        [JsonProperty("type")]
        public string tipo { get; set; }

        [JsonProperty("value")]
        public string texto { get; set; }
    }
}
