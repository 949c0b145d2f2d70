/*
 * Block records: BlocoModel writes the local code and description under the remote field names
 * name and description, with id_jaldatix as the remote id. BlocoGetModel reads a block together
 * with its condominium id and the ids of its units.
 */
namespace ObteRa.JALDATIX_MODEL
{
    using Newtonsoft.Json;

    public partial class BlocoModel
    {
        /// <summary>
        /// Gives the deserializer a parameterless constructor alongside the two parameterized ones.
        /// </summary>
        public BlocoModel() {}

        public BlocoModel(string codigo, string descricao, string externalID)
        {
            this.codigo = codigo;
            this.descricao = descricao;
            this.externalId = externalID;
        }

        /// <summary>
        /// id_jaldatix defaults to null. A call with three arguments binds to the three-parameter
        /// constructor above, so this overload only runs when id_jaldatix is passed.
        /// </summary>
        public BlocoModel(string codigo, string descricao, string externalID, string id_jaldatix = null)
        {
            this.codigo = codigo;
            this.descricao = descricao;
            this.externalId = externalID;
            this.id_jaldatix = id_jaldatix;
        }

        [JsonProperty("id")]
        public string id_jaldatix { get; set; }

        /// <summary>
        /// The local block code is sent as the remote name, not as the id.
        /// </summary>
        [JsonProperty("name")]
        public string codigo { get; set; }

        [JsonProperty("description")]
        public string descricao { get; set; }

        [JsonProperty("externalId")]
        public string externalId { get; set; }
    }
    
    public partial class BlocoGetModel
    {
        public string id { get; set; }

        public string name { get; set; }

        public string description { get; set; }

        public string externalId { get; set; }

        public string condominiumId { get; set; }

        /// <summary>
        /// Only unit ids as strings, not nested unit objects.
        /// </summary>
        public string[] units { get; set; }
    }
}
