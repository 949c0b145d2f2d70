/*
 * ResidenteModel writes a resident with its documents and the remote unit id, and
 * ResidenteGetModel reads one back under the raw JSON names. DocumentosModel and
 * DocumentosGetModel are the document entries for each side, and the member models use them too.
 */
namespace ObteRa.JALDATIX_MODEL
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public partial class ResidenteModel
    {
        /// <summary>
        /// As in the member model, the remote id goes out as id and the local id as externalId.
        /// </summary>
        [JsonProperty("id")]
        public string id_jaldatix { get; set; }

        [JsonProperty("name")]
        public string nome { get; set; }

        [JsonProperty("residentType")]
        public string tipo_morador { get; set; }

        [JsonProperty("residentPersonType")]
        public string tipo_pessoa { get; set; }

        [JsonProperty("documents")]
        public List<DocumentosModel> documentos { get; set; }

        /// <summary>
        /// The remote unit id, sent as unityId.
        /// </summary>
        [JsonProperty("unityId")]
        public string id_jaldatix_unidade { get; set; }

        [JsonProperty("externalId")]
        public string id {get; set;}

        [JsonProperty("extraData")]
        public string extraData { get; set; }

    }

    public partial class ResidenteGetModel
    {
        public string id { get; set; }

        public string name { get; set; }

        public string residentType { get; set; }

        public string residentPersonType { get; set; }

        public string unityId { get; set; }

        public string externalId { get; set; }

        public List<DocumentosGetModel> documents { get; set; }
    }


    public partial class DocumentosModel
    {
        /// <summary>
        /// The only constructor, so a document cannot be created without its id, type and value;
        /// principal defaults to false.
        /// </summary>
        public DocumentosModel(string id_jaldatix, string tipo, string texto, bool principal = false)
        {
            this.id_jaldatix = id_jaldatix;
            this.tipo = tipo;
            this.texto = texto;
            this.principal = principal;
        }

        [JsonProperty("id")]
        public string id_jaldatix { get; set; }

        [JsonProperty("type")]
        public string tipo { get; set; }

        [JsonProperty("value")]
        public string texto { get; set; }

        [JsonProperty("isPrincipal")]
        public bool principal { get; set; }
    }

    public partial class DocumentosGetModel
    {
        public string id { get; set; }

        public string type { get; set; }

        public string value { get; set; }

        /// <summary>
        /// Only this member is renamed; id, type and value bind by their own names.
        /// </summary>
        [JsonProperty("isPrincipal")]
        public bool principal { get; set; }
    }
}
