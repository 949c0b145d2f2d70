/*
 * CargoModel maps Portuguese property names to the remote position fields, and CargoGetModel reads
 * the same fields under their raw JSON names.
 */
namespace ObteRa.JALDATIX_MODEL
{
    using Newtonsoft.Json;

    public partial class CargoModel
    {
        /// <summary>
        /// Holds the remote id, not the local key, which goes in externalId.
        /// </summary>
        [JsonProperty("id")]
        public string codigo { get; set; }

        [JsonProperty("name")]
        public string nome { get; set; }

        [JsonProperty("description")]
        public string descricao { get; set; }

        [JsonProperty("externalId")]
        public string externalId { get; set; }

        [JsonProperty("positionType")]
        public string cargo { get; set; }

        [JsonProperty("activated")]
        public bool ativo { get; set; }

        /// <summary>
        /// Timestamps are kept as strings, so no date format is parsed or checked.
        /// </summary>
        [JsonProperty("createdAt")]
        public string dataCriacao { get; set; }

        [JsonProperty("updatedAt")]
        public string dataAtualizacao { get; set; }

    }

    public partial class CargoGetModel
    {
        public string id { get; set; }

        public string name { get; set; }

        public string description { get; set; }

        public string externalId { get; set; }

        public string positionType { get; set; }

        /// <summary>
        /// Non-nullable, so a response that omits activated reads as false.
        /// </summary>
        public bool activated { get; set; }

        public string createdAt { get; set; }

        public string updatedAt { get; set; }


    }
}
