/*
 * Carries a set of optional criteria with no behaviour of its own: process identifiers and ranges,
 * status flags, a date window, environment, operation, group, event, company range, users, month
 * and year, and manager. Every property is a public read/write auto-property, and all but the
 * strings use nullable types, so an unset value stays null and can be told apart from false, zero
 * or the default date.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics; //  Para usar o Process_GS
using System.Net.Http;
using System.Net.Http.Headers;
using SyvaVia;

namespace RenriRo
{ /// <comstamp>14/07/2023</comstamp>
    public
    class AcompanhamentoEntidade
    {
        public short? Tipo_Processamento { get; set; }
        public decimal? Id_Processo { get; set; }
        /// <summary>
        /// Together with Id_Processo_Final this forms the two ends of a range, and nothing here
        /// ties them together, so either end can be set or left null on its own.
        /// </summary>
        public decimal? Id_Processo_Inicial { get; set; }
        public decimal? Id_Processo_Final { get; set; }
        public string Ids_Processos { get; set; }
        public bool? PendentesAutorizacao { get; set; }
        public bool? Cancelados { get; set; }
        public bool? Falhas { get; set; }
        public bool? AguardandoEnvio { get; set; }
        public bool? Sincronizados { get; set; }
        public bool? Recusados { get; set; }
        public bool? Expirados { get; set; }
        public DateTime? Dt_Inicial { get; set; }
        public DateTime? Dt_Final { get; set; }
        /// <summary>
        /// Because it is declared with ?, Ambiente must be a value type, such as an enum.
        /// </summary>
        public Ambiente? Ambiente { get; set; }
        public char? Operacao { get; set; }
        public int? Grupo { get; set; }
        public int? Evento { get; set; }
        public int? Empresa_Inicial { get; set; }
        public int? Empresa_Final { get; set; }
        public bool? Empresas_Baixadas { get; set; }
        public string Funcao { get; set; }
        public string Usuarios { get; set; }
        public string Usuario_Logado { get; set; }
        public int? Mes { get; set; }
        public int? Ano { get; set; }
        public bool? IgnReincidencias { get; set; }
        public bool? MovimentoPendente { get; set; }
        public bool? EmProcessamento { get; set; }
        public bool? Fechado { get; set; }
        public bool? Reaberto { get; set; }
        public bool? Ocorrencias { get; set; }
        public bool? NaoSincronizados { get; set; }
        public bool? DivergenciaValor { get; set; }
        public int? Gerente { get; set; }
        public bool? RetencaoPrevidenciaria { get; set; }
        public bool? RendaProventos { get; set; }
    }
}
