/*
 * Holds a company record that ENotasService sends through ToJson and reads back in
 * ConsultarEmpresaAsync and ListarEmpresasAsync. ToJson camel-cases names, so RazaoSocial becomes
 * "razaoSocial".
 */
namespace GarviRix.eNotas.DTO
{
    using System;
    
    public class EmpresaDTO
    {
        /// <summary>
        /// Nullable, so an unset rate is left out of the JSON and not sent as 0.
        /// </summary>
        public Nullable<decimal> AliquotaIss { get; set; }
        public string Cnae { get; set; }
        public string Cnpj { get; set; }
        public string CodigoServicoMunicipal { get; set; }
        /// <summary>
        /// Holds two separate settings blocks, one per environment. Either may be null and omitted.
        /// </summary>
        public ConfiguracoesNFSeDTO ConfiguracoesNFSeHomologacao { get; set; }
        public ConfiguracoesNFSeDTO ConfiguracoesNFSeProducao { get; set; }
        public string DescricaoServico { get; set; }
        public string Email { get; set; }
        public EnderecoDTO Endereco { get; set; }
        /// <summary>
        /// Carries the id returned by CadastrarEmpresaAsync, which other calls put in their URLs.
        /// </summary>
        public string Id { get; set; }
        public Nullable<bool> IncentivadorCultural { get; set; }
        public string InscricaoEstadual { get; set; }
        public string InscricaoMunicipal { get; set; }
        public string ItemListaServicoLC116 { get; set; }
        public string NomeFantasia { get; set; }
        /// <summary>
        /// A plain bool, always serialized, with false when unset.
        /// </summary>
        public bool OptanteSimplesNacional { get; set; }
        public string RazaoSocial { get; set; }
        public string RegimeEspecialTributacao { get; set; }
        public string TelefoneComercial { get; set; }
    }
}
