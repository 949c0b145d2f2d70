/*
 * Holds one service invoice, both as sent by SolicitarEmissaoAsync and as read back by
 * ConsultarNotaFiscalAsync. Null fields are omitted by ToJson, while the non-nullable decimals and
 * bool are always written.
 */
namespace GarviRix.eNotas.DTO
{
    using System;
    
    public class NFeDTO
    {
        public string AmbienteEmissao { get; set; }
        public ClienteDTO Cliente { get; set; }
        public string CodigoVerificacao { get; set; }
        public DadosAdicionaisEmailDTO DadosAdicionaisEmail { get; set; }
        /// <summary>
        /// Nullable, so the value can stay null when the response carries none.
        /// </summary>
        public Nullable<System.DateTime> DataAutorizacao { get; set; }
        public Nullable<System.DateTime> DataCompetencia { get; set; }
        public Nullable<decimal> Deducoes { get; set; }
        /// <summary>
        /// Unlike Deducoes, a plain decimal, sent as 0 when unset.
        /// </summary>
        public decimal Descontos { get; set; }
        public bool EnviarPorEmail { get; set; }
        /// <summary>
        /// Carries a caller-chosen identifier alongside the returned nfeId.
        /// </summary>
        public string IdExterno { get; set; }
        public string MotivoStatus { get; set; }
        public string NaturezaOperacao { get; set; }
        public Nullable<int> Numero { get; set; }
        public Nullable<int> NumeroRps { get; set; }
        public string Observacoes { get; set; }
        public string SerieRps { get; set; }
        public ServicoDTO Servico { get; set; }
        public string Status { get; set; }
        public decimal ValorTotal { get; set; }
    }
}
