/*
 * Holds the service line of an invoice, nested as NFeDTO.Servico.
 */
namespace GarviRix.eNotas.DTO
{
    public class ServicoDTO
    {
        /// <summary>
        /// Not nullable here, unlike EmpresaDTO.AliquotaIss, so 0 is always sent when unset.
        /// </summary>
        public decimal AliquotaIss { get; set; }
        public string Cnae { get; set; }
        public string CodigoServicoMunicipio { get; set; }
        public string Descricao { get; set; }
        public string DescricaoServicoMunicipio { get; set; }
        public bool IssRetidoFonte { get; set; }
        public string ItemListaServicoLC116 { get; set; }
        public string MunicipioPrestacaoServico { get; set; }
        public string UfPrestacaoServico { get; set; }
        /// <summary>
        /// Each tax value is a plain decimal and is serialized as 0 when not set.
        /// </summary>
        public decimal ValorCofins { get; set; }
        public decimal ValorCsll { get; set; }
        public decimal ValorInss { get; set; }
        public decimal ValorIr { get; set; }
        public decimal ValorPis { get; set; }
    }
}
