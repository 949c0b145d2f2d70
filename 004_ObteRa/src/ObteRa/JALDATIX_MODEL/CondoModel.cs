/*
 * CondoModel is the outbound condominium shape. It maps Portuguese names to flat JSON address
 * fields and carries its blocks as BlocoModel, so each block is written with BlocoModel's own
 * field mapping. CondoGetModel is the read shape, with a nested AddressModel, contacts as
 * ContatoCondoGetModel and blocks as BlocoGetModel. The admin link is written as administratorId,
 * and CondoGetModel reads it back under the same name.
 */
namespace ObteRa.JALDATIX_MODEL
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public partial class CondoModel
    {
        /// <summary>
        /// The local condominium code is sent as externalId. The remote numeric id travels
        /// separately as jaldatixId.
        /// </summary>
        [JsonProperty("externalId")]
        public string codigo { get; set; }

        /// <summary>
        /// This is a string here, while CondoGetModel reads jaldatixId as int?. Both forms must stay
        /// parseable.
        /// </summary>
        [JsonProperty("jaldatixId")]
        public string id_jaldatix { get; set; }

        /// <summary>
        /// A plain string here, not a nested object, so any structured data must be serialized into
        /// text before sending.
        /// </summary>
        [JsonProperty("extraData")]
        public string extraData { get; set; }

        [JsonProperty("name")]
        public string nome { get; set; }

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

        [JsonProperty("additionalInformation")]
        public string informacao_adicional { get; set; }

        [JsonProperty("cnpj")]
        public string cnpj { get; set; }

        [JsonProperty("linkedin")]
        public string linkedin { get; set; }

        [JsonProperty("facebook")]
        public string facebook { get; set; }

        [JsonProperty("site")]
        public string site { get; set; }

        /// <summary>
        /// Non-nullable bools here and below are always written, so an unset value goes out as
        /// false.
        /// </summary>
        [JsonProperty("isActive")]
        public bool ativo { get; set; }

        [JsonProperty("syncJaldatix")]
        public bool syncJaldatix { get; set; }

        [JsonProperty("administratorId")]
        public string id_jaldatix_admin { get; set; }

        /// <summary>
        /// The start date is a string, so its format is not checked here.
        /// </summary>
        [JsonProperty("administrationStartDate")]
        public string inicio_admin { get; set; }

        /// <summary>
        /// Get-only with an initializer, so every serialized condominium carries this fixed
        /// country.
        /// </summary>
        [JsonProperty("addressCountry")]
        public string pais { get; } = "Brasil";

        [JsonProperty("email")]
        public List<string> email { get; set; }

        [JsonProperty("mobileNumber")]
        public List<string> telefone { get; set; }

        /// <summary>
        /// Each block is written with BlocoModel's mapping, so its local code goes out as name and
        /// its remote id as id.
        /// </summary>
        [JsonProperty("blocks")]
        public List<BlocoModel> blocos { get; set; }

        [JsonProperty("sourceBaseUrl")]
        public string sourceBaseUrl { get; set; }

        [JsonProperty("objectIdInternalRegulation")]
        public string idRegimento { get; set; }

        [JsonProperty("jaldatixIa")]
        public bool jaldatixIA { get; set; }
    }


    public partial class CondoGetModel
    {
        public string id { get; set; }

        public string externalId { get; set; }

        /// <summary>
        /// This is nullable, so a missing or null jaldatixId in a response does not fail
        /// deserialization.
        /// </summary>
        public int? jaldatixId { get; set; }

        public string name { get; set; }

        public AddressModel address { get; set; }

        public string cnpj { get; set; }

        public string linkedin { get; set; }

        public string facebook { get; set; }

        public string site { get; set; }

        /// <summary>
        /// Non-nullable, unlike AdminGetModel.isActive, so a missing isActive reads as false.
        /// </summary>
        public bool isActive { get; set; }

        public string administratorId { get; set; }

        public string administrationStartDate { get; set; }

        public bool syncJaldatix { get; set; }

        /// <summary>
        /// Contacts arrive as a list and include typeExternalEntity, unlike the single
        /// ContactsModel on AdminGetModel.
        /// </summary>
        public List <ContatoCondoGetModel> contacts { get; set; }

        /// <summary>
        /// Read blocks carry unit ids only, since BlocoGetModel.units is a string array.
        /// </summary>
        public List<BlocoGetModel> blocks { get; set; }


    }

    public partial class ContatoCondoGetModel
    {
        public string externalId { get; set; }

        public string typeContact { get; set; }

        public string typeExternalEntity { get; set; }

        public string value { get; set; }
    }

}
