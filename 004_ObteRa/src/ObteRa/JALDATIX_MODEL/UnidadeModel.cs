/*
 * UnidadeModel writes a unit linked to its condominium and block by remote ids, along with rental
 * flags and a principal unit. ListUnidadeGetModel wraps a list of read units, each with its nested
 * block and residents. ListErrorGetModel wraps per-unit errors as pairs of unityId and reason.
 */
using System.Collections.Generic;

namespace ObteRa.JALDATIX_MODEL
{
    using Newtonsoft.Json;
    public partial class UnidadeModel
    {
        /// <summary>
        /// The local key dfrecnum is sent as externalId.
        /// </summary>
        [JsonProperty("externalId")]
        public string dfrecnum { get; set; }

        [JsonProperty("condominiumId")]
        public string id_jaldatix_condo { get; set; }

        [JsonProperty("extraData")]
        public string extraData { get; set; }

        [JsonProperty("blockId")]
        public string id_jaldatix_bloco { get; set; }

        [JsonProperty("name")]
        public string nome { get; set; }

        /// <summary>
        /// Plain bools, so unset flags here and in aluguel_temp go out as false.
        /// </summary>
        [JsonProperty("isRent")]
        public bool unid_alugada { get; set; }

        [JsonProperty("type")]
        public string tipo { get; set; }

        /// <summary>
        /// Three string fields that name another unit by block, name and type rather than by id.
        /// </summary>
        [JsonProperty("unityPrincipalBlock")]
        public string bloco_principal { get; set; }

        [JsonProperty("unityPrincipal")]
        public string unidade_principal { get; set; }

        [JsonProperty("unityPrincipalType")]
        public string tipo_unidade_principal { get; set; }

        [JsonProperty("shortStay")]
        public bool aluguel_temp { get; set; }
    }

    public class ListUnidadeGetModel
    {
        public List<UnidadeGetModel> units { get; set; }
    }

    public partial class UnidadeGetModel
    {
        public string id { get; set; }

        public string externalId { get; set; }

        public string condominiumId { get; set; }

        public BlocoGetModel block { get; set; }

        public string name { get; set; }

        public string type { get; set; }

        public List<ResidenteGetModel> unitResidents { get; set; }
    }

    public partial class ListErrorGetModel
    {
        public List<ErroGetModel> error { get; set; }
    }

    public partial class ErroGetModel
    {
        public string unityId { get; set; }

        public string reason { get; set; }
    }
}
