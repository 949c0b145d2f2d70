/*
 * Holds the fields of a Bradesco boleto registration request as strings. Each property carries a
 * JsonProperty whose name equals the property name, so Newtonsoft.Json writes the keys exactly as
 * spelled, and renaming a C# property does not change its JSON key. Helpers.GeraRequisicaoBoleto
 * creates a new instance and assigns each property, so numbers, amounts and dates all arrive here
 * as preformatted text.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;

namespace CobrancaOnline.Bradesco
{
    /// <summary>
    /// No property validates or converts its value; length limits, padding and formats are applied
    /// only where Helpers builds the values.
    /// </summary>
    public class RegistroRequisicao
    {
        // Parametros responsaveis por identificar você.
        [JsonProperty("nuCPFCNPJ")]
        public string nuCPFCNPJ { get; set; }

        /// <summary>
        /// Helpers sends "0" here for an 11-digit CPF and four digits for a 14-digit CNPJ.
        /// </summary>
        [JsonProperty("filialCPFCNPJ")]
        public string filialCPFCNPJ { get; set; }

        /// <summary>
        /// The last two digits of the padded CPF or CNPJ.
        /// </summary>
        [JsonProperty("ctrlCPFCNPJ")]
        public string ctrlCPFCNPJ { get; set; }

        [JsonProperty("cdTipoAcesso")]
        public string cdTipoAcesso { get; set; }

        [JsonProperty("clubBanco")]
        public string clubBanco { get; set; }

        [JsonProperty("cdTipoContrato")]
        public string cdTipoContrato { get; set; }

        [JsonProperty("nuSequenciaContrato")]
        public string nuSequenciaContrato { get; set; }

        // Parametros de negociação com Bradesco. o nuNegociação é sua conta Bradesco.
        [JsonProperty("idProduto")]
        public string idProduto { get; set; }

        /// <summary>
        /// Agency, seven zeros and account number joined as stored, with no padding.
        /// </summary>
        [JsonProperty("nuNegociacao")]
        public string nuNegociacao { get; set; }
        // Parametros de negociação com Bradesco

        [JsonProperty("cdBanco")]
        public string cdBanco { get; set; }

        [JsonProperty("eNuSequenciaContrato")]
        public string eNuSequenciaContrato { get; set; }

        [JsonProperty("tpRegistro")]
        public string tpRegistro { get; set; }

        [JsonProperty("cdProduto")]
        public string cdProduto { get; set; }

        /// <summary>
        /// nuTitulo and nuCliente both carry the recibo column, cut to 11 and 10 characters.
        /// </summary>
        [JsonProperty("nuTitulo")]
        public string nuTitulo { get; set; }

        [JsonProperty("nuCliente")]
        public string nuCliente { get; set; }

        /// <summary>
        /// Dates in this class use the dd.MM.yyyy pattern, or an empty string when a date does not
        /// apply.
        /// </summary>
        [JsonProperty("dtEmissaoTitulo")]
        public string dtEmissaoTitulo { get; set; }

        [JsonProperty("dtVencimentoTitulo")]
        public string dtVencimentoTitulo { get; set; }

        [JsonProperty("tpVencimento")]
        public string tpVencimento { get; set; }

        /// <summary>
        /// Amount as whole units scaled by 100 with no separator, for example "15075" for 150.75.
        /// </summary>
        [JsonProperty("vlNominalTitulo")]
        public string vlNominalTitulo { get; set; }

        [JsonProperty("cdEspecieTitulo")]
        public string cdEspecieTitulo { get; set; }

        [JsonProperty("tpProtestoAutomaticoNegativacao")]
        public string tpProtestoAutomaticoNegativacao { get; set; }

        [JsonProperty("prazoProtestoAutomaticoNegativacao")]
        public string prazoProtestoAutomaticoNegativacao { get; set; }

        /// <summary>
        /// Up to 25 characters from the boleto's uso_empresa column.
        /// </summary>
        [JsonProperty("controleParticipante")]
        public string controleParticipante { get; set; }

        [JsonProperty("cdPagamentoParcial")]
        public string cdPagamentoParcial { get; set; }

        [JsonProperty("qtdePagamentoParcial")]
        public string qtdePagamentoParcial { get; set; }

        [JsonProperty("percentualJuros")]
        public string percentualJuros { get; set; }

        /// <summary>
        /// Helpers fills juros, multa and the first two discounts from the boleto row, while every
        /// percentual field is sent as "0".
        /// </summary>
        [JsonProperty("vlJuros")]
        public string vlJuros { get; set; }

        /// <summary>
        /// "1" when a juros amount is present, otherwise "0"; qtdeDiasMulta follows the same rule
        /// for multa.
        /// </summary>
        [JsonProperty("qtdeDiasJuros")]
        public string qtdeDiasJuros { get; set; }

        [JsonProperty("percentualMulta")]
        public string percentualMulta { get; set; }

        [JsonProperty("vlMulta")]
        public string vlMulta { get; set; }

        [JsonProperty("qtdeDiasMulta")]
        public string qtdeDiasMulta { get; set; }

        [JsonProperty("percentualDesconto1")]
        public string percentualDesconto1 { get; set; }

        [JsonProperty("vlDesconto1")]
        public string vlDesconto1 { get; set; }

        /// <summary>
        /// Empty when vlDesconto1 is "0"; dataLimiteDesconto2 behaves the same way for the second
        /// discount.
        /// </summary>
        [JsonProperty("dataLimiteDesconto1")]
        public string dataLimiteDesconto1 { get; set; }

        [JsonProperty("percentualDesconto2")]
        public string percentualDesconto2 { get; set; }

        [JsonProperty("vlDesconto2")]
        public string vlDesconto2 { get; set; }

        [JsonProperty("dataLimiteDesconto2")]
        public string dataLimiteDesconto2 { get; set; }

        /// <summary>
        /// The third discount and the bonificacao fields are always zero or empty in the requests
        /// Helpers builds.
        /// </summary>
        [JsonProperty("percentualDesconto3")]
        public string percentualDesconto3 { get; set; }

        [JsonProperty("vlDesconto3")]
        public string vlDesconto3 { get; set; }

        [JsonProperty("dataLimiteDesconto3")]
        public string dataLimiteDesconto3 { get; set; }

        [JsonProperty("prazoBonificacao")]
        public string prazoBonificacao { get; set; }

        [JsonProperty("percentualBonificacao")]
        public string percentualBonificacao { get; set; }

        [JsonProperty("vlBonificacao")]
        public string vlBonificacao { get; set; }

        [JsonProperty("dtLimiteBonificacao")]
        public string dtLimiteBonificacao { get; set; }

        [JsonProperty("vlAbatimento")]
        public string vlAbatimento { get; set; }

        [JsonProperty("vlIOF")]
        public string vlIOF { get; set; }

        /// <summary>
        /// Payer text fields are trimmed and cut to fixed lengths: 70 for the name, 40 for street
        /// and district, 10 for number, 15 for complement, 30 for city and 2 for state.
        /// </summary>
        [JsonProperty("nomePagador")]
        public string nomePagador { get; set; }

        [JsonProperty("logradouroPagador")]
        public string logradouroPagador { get; set; }

        [JsonProperty("nuLogradouroPagador")]
        public string nuLogradouroPagador { get; set; }

        [JsonProperty("complementoLogradouroPagador")]
        public string complementoLogradouroPagador { get; set; }

        /// <summary>
        /// The first five digits of the eight-digit padded CEP; complementoCepPagador holds the
        /// last three.
        /// </summary>
        [JsonProperty("cepPagador")]
        public string cepPagador { get; set; }

        [JsonProperty("complementoCepPagador")]
        public string complementoCepPagador { get; set; }

        [JsonProperty("bairroPagador")]
        public string bairroPagador { get; set; }

        [JsonProperty("municipioPagador")]
        public string municipioPagador { get; set; }

        [JsonProperty("ufPagador")]
        public string ufPagador { get; set; }

        /// <summary>
        /// The boleto's tipo_inscricao_pagador value, cut to one character.
        /// </summary>
        [JsonProperty("cdIndCpfcnpjPagador")]
        public string cdIndCpfcnpjPagador { get; set; }

        /// <summary>
        /// Padded on the left to 14 digits but never cut.
        /// </summary>
        [JsonProperty("nuCpfcnpjPagador")]
        public string nuCpfcnpjPagador { get; set; }

        [JsonProperty("endEletronicoPagador")]
        public string endEletronicoPagador { get; set; }

        /// <summary>
        /// Every sacador avalista field is sent blank, with text as an empty string and numeric
        /// codes as "0".
        /// </summary>
        [JsonProperty("nomeSacadorAvalista")]
        public string nomeSacadorAvalista { get; set; }

        [JsonProperty("logradouroSacadorAvalista")]
        public string logradouroSacadorAvalista { get; set; }

        [JsonProperty("nuLogradouroSacadorAvalista")]
        public string nuLogradouroSacadorAvalista { get; set; }

        [JsonProperty("complementoLogradouroSacadorAvalista")]
        public string complementoLogradouroSacadorAvalista { get; set; }

        [JsonProperty("cepSacadorAvalista")]
        public string cepSacadorAvalista { get; set; }

        [JsonProperty("complementoCepSacadorAvalista")]
        public string complementoCepSacadorAvalista { get; set; }

        [JsonProperty("bairroSacadorAvalista")]
        public string bairroSacadorAvalista { get; set; }

        [JsonProperty("municipioSacadorAvalista")]
        public string municipioSacadorAvalista { get; set; }

        [JsonProperty("ufSacadorAvalista")]
        public string ufSacadorAvalista { get; set; }

        [JsonProperty("cdIndCpfcnpjSacadorAvalista")]
        public string cdIndCpfcnpjSacadorAvalista { get; set; }

        [JsonProperty("nuCpfcnpjSacadorAvalista")]
        public string nuCpfcnpjSacadorAvalista { get; set; }

        [JsonProperty("endEletronicoSacadorAvalista")]
        public string endEletronicoSacadorAvalista { get; set; }

        public bool Valido()
        {
            return true;
        }
    }
}
