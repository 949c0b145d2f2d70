/*
 * Holds the sequence, series and access settings for one emission environment, nested in
 * EmpresaDTO.
 */
namespace GarviRix.eNotas.DTO
{
    using System;
    
    public class ConfiguracoesNFSeDTO
    {
        /// <summary>
        /// Nullable, so ToJson, which ignores nulls, leaves unset sequences out of the JSON.
        /// </summary>
        public Nullable<int> SequencialLoteNFe { get; set; }
        public Nullable<int> SequencialNFe { get; set; }
        public string SenhaAcessoProvedor { get; set; }
        public string SerieNFe { get; set; }
        public string TokenAcessoProvedor { get; set; }
        public string UsuarioAcessoProvedor { get; set; }
    }
}
