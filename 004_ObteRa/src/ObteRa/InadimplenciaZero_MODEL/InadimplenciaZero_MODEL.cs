/*
 * Request and reply shapes: Ativacao_Garantidora and Desativacao_Garantidora share licenca, tipo,
 * credencial and chave, and activation adds a tariff, a list of Insolventes, one ConfiguracaoBPO
 * and several flags and dates. Msg_Retorno carries a status and a message back. None of the
 * classes has serializer attributes, so any serializer maps their fields by the member names as
 * written.
 */
using System.Collections.Generic;
using static ObteRa.JALDATIX_MODEL.UnidadeModel;

namespace ObteRa.InadimplenciaZero_MODEL
{
    public class InadimplenciaZero_MODEL
    {
        public class Ativacao_Garantidora
        {
            public string licenca { get; set; } 
            public string tipo { get; set; }
            public string credencial { get; set; }
            public string chave { get; set; }
            /// <summary>
            /// The only numeric field here; the dates and flags beside it are strings, so their
            /// format is not checked when the object is bound.
            /// </summary>
            public decimal tarifa_garantidora { get; set; }
            /// <summary>
            /// Each entry names a unit by unidade and bloco, both plain strings rather than ids.
            /// </summary>
            public List<Insolventes> insolventes { get; set; }
            public ConfiguracaoBPO configuracao_bpo { get; set; }
            public string criarCardJira { get; set; }
            public string data_ativacao { get; set; }
            public string data_vencimento_primeira_operacao { get; set; }
            public string pcpr_ativo { get; set; }
        }
        public class Insolventes
        {
            public string unidade { get; set; }
            public string bloco { get; set; }
        }
        public class Desativacao_Garantidora
        {
            public string licenca { get; set; }
            public string tipo { get; set; }
            public string credencial { get; set; }
            public string chave { get; set; }
        }
        /// <summary>
        /// Each of the twelve settings is a string, even where a number might be expected, so any
        /// conversion or range check has to happen wherever the values are read. With no
        /// attributes, the incoming field names must match these property names.
        /// </summary>
        public class ConfiguracaoBPO
        {
            public string BPO_COBRANCA_ATIVO { get; set; }
            public string BPO_COBRANCA_NM_DIAS_EXTRA_JUDICIAL { get; set; }
            public string BPO_COBRANCA_NM_MAXIMO_PARCELAS_EXTRA_JUDICIAL { get; set; }
            public string BPO_COBRANCA_VL_VALOR_MINIMO_PRIMEIRA_PARCELA_EXTRA_JUDICIAL { get; set; }
            public string BPO_COBRANCA_NM_DIAS_VENCIMENTO_PRIMEIRA_PARCELA_EXTRA_JUDICIAL { get; set; }
            public string BPO_COBRANCA_VL_VALOR_MINIMO_PARCELAS_EXTRA_JUDICIAL { get; set; }
            public string BPO_COBRANCA_DIAS_QUEBRA_ACORDO_EXTRA_JUDICIAL { get; set; }
            public string BPO_COBRANCA_NM_DIAS_JUDICIAL { get; set; }
            public string BPO_COBRANCA_NM_MAXIMO_PARCELAS_JUDICIAL { get; set; }
            public string BPO_COBRANCA_VL_VALOR_MINIMO_PRIMEIRA_PARCELA_JUDICIAL { get; set; }
            public string BPO_COBRANCA_NM_DIAS_VENCIMENTO_PRIMEIRA_PARCELA_JUDICIAL { get; set; }
            public string BPO_COBRANCA_VL_VALOR_MINIMO_PARCELAS_JUDICIAL { get; set; }
        }
        public class Msg_Retorno
        {
            public string status { get; set; }
            public string msg { get; set; }
        }

    }
}
