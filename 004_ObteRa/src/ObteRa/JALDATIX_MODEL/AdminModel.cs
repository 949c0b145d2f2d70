/*
 * AdminModel is the outbound shape of an administrator record. Newtonsoft.Json attributes map its
 * Portuguese property names to English JSON fields, with the address fields kept flat and the
 * extra settings nested as ExtraDataModel under middlewareExtraData. AdminGetModel is the read
 * shape: English names bind directly, the address is nested as AddressModel and the extra settings
 * are expected under extraData. Because the two layouts differ, converting between them has to be
 * done field by field.
 */
namespace ObteRa.JALDATIX_MODEL
{
    using Newtonsoft.Json;

    public partial class AdminModel
    {
        [JsonProperty("name")]
        public string nome { get; set; }

        [JsonProperty("addressStreet")]
        public string endereco { get; set; }

        [JsonProperty("addressNumber")]
        public string numero { get; set; }

        [JsonProperty("addressDistrict")]
        public string bairro { get; set; }


        [JsonProperty("addressCity")]
        public string cidade { get; set; }
     

        [JsonProperty("addressState")]
        public string estado { get; set; }

        [JsonProperty("addressZipcode")]
        public string cep { get; set; }


        [JsonProperty("addressComplement")]
        public string complemento { get; set; }


        [JsonProperty("additionalInformation")]
        public string informacao_adicional { get; set; }


        [JsonProperty("email")]
        public string[] email { get; set; }


        [JsonProperty("cnpj")]
        public string cnpj { get; set; }

        [JsonProperty("middlewareExtraData")]
        public ExtraDataModel extraData { get; set; }


        /// <summary>
        /// The licence value travels as externalId, the same field the other models here use for
        /// the local key.
        /// </summary>
        [JsonProperty("externalId")]
        public string licenca { get; set; }

        /// <summary>
        /// Get-only with an initializer, so every serialized admin carries this fixed country and
        /// deserialization cannot change it.
        /// </summary>
        [JsonProperty("addressCountry")]
        public string pais { get; } = "Brasil";

        [JsonProperty("mobileNumber")]
        public string[] telefone { get; set; }

        /// <summary>
        /// No setter and no initializer, so it keeps the default 0 and is always written as 0.
        /// </summary>
        [JsonProperty("jaldatixId")]
        public int jaldatixId { get; }


        [JsonProperty("linkedin")]
        public string linkedin { get; set; }


        [JsonProperty("facebook")]
        public string facebook { get; set; }


        [JsonProperty("site")]
        public string site { get; set; }


        [JsonProperty("headAdministratorId")]
        public string headAdministratorId { get; set; }

        /// <summary>
        /// A plain bool, so an unset value is written as false.
        /// </summary>
        [JsonProperty("isActive")]
        public bool ativo { get; set; }
    }


    public partial class ExtraDataModel
    {
        [JsonProperty("configUrl")]
        public string configUrl { get; set; }

        [JsonProperty("configUrl2")]
        public string configUrl2 { get; set; }

        [JsonProperty("condoUrl")]
        public string condoUrl { get; set; }

        [JsonProperty("condoUrl2")]
        public string condoUrl2 { get; set; }

        [JsonProperty("licenseIdentification")]
        public string identificacao { get; set; }

        [JsonProperty("user")]
        public string usuario { get; set; }

        [JsonProperty("password")]
        public string senha_usuario { get; set; }

        [JsonProperty("key")]
        public string chave_webservice { get; set; }
    }


    public partial class AdminGetModel
    {
        public string id { get; set; }

        public string name { get; set; }

        public AddressModel address { get; set; }

        public ContactsModel constacts { get; set; }

        public string cnpj { get; set; }

        public ExtraDataModel extraData { get; set; }

        /// <summary>
        /// Nullable, so a response without isActive leaves null rather than false. Callers can then
        /// tell a missing value apart from an inactive one.
        /// </summary>
        public bool? isActive { get; set; }

        public string site { get; set; }

        public string logo { get; set; }

        public string headAdministratorId { get; set; }

        public string clientId { get; set; }

        public string additionalInformation { get; set; }


    }

}
