/*
 * Defines the request and reply shapes exchanged as JSON with the middleware, grouped into
 * boletos, credentials, payments and digital and yield accounts. Requests are serialized with
 * Configuracao, which omits null properties, so any field left unset is not sent at all. Replies
 * are read with the same settings, which skip unknown members and null values. Request amounts and
 * dates are strings, sent exactly as the caller formatted them. Many reply types use nullable
 * numbers and dates, so fields the reply omits stay null instead of defaulting to zero.
 */
using System;
using System.Collections.Generic;

namespace GoPJBank
{
    // Objetos trocados com o middleware do PJBank (JSON), com os campos que a integração usa.

    #region Boletos

    /// <summary>Boleto a registrar (valores e datas já formatados como o serviço espera).</summary>
    public class PJ_Boleto
    {
        /// <summary>
        /// Every field here is a string, including amounts, day counts and flags, so the caller
        /// controls the exact text placed in the JSON.
        /// </summary>
        public string vencimento { get; set; }
        public string valor { get; set; }
        public string juros { get; set; }
        public string juros_fixo { get; set; }
        public string dias_juros { get; set; }
        public string multa { get; set; }
        public string multa_fixo { get; set; }
        public string dias_multa { get; set; }
        public string desconto { get; set; }
        public string diasdesconto1 { get; set; }
        public string desconto2 { get; set; }
        public string diasdesconto2 { get; set; }
        public string desconto3 { get; set; }
        public string diasdesconto3 { get; set; }
        public string nunca_atualizar_boleto { get; set; }
        public string nome_cliente { get; set; }
        public string email_cliente { get; set; }
        public string telefone_cliente { get; set; }
        public string cpf_cliente { get; set; }
        public string endereco_cliente { get; set; }
        public string numero_cliente { get; set; }
        public string bairro_cliente { get; set; }
        public string cidade_cliente { get; set; }
        public string estado_cliente { get; set; }
        public string cep_cliente { get; set; }
        public string pedido_numero { get; set; }
        public string dias_indisponibilizar { get; set; }
        public string baixa_apos_vencimento { get; set; }
        public string pix { get; set; }
        public string info_completa { get; set; }
        public string webhook { get; set; }
        public string identificador_cliente { get; set; }
        public string identificador_contrato_cliente { get; set; }
        public string identificador_unidade { get; set; }
        /// <summary>
        /// antecipar is the one numeric field. As a nullable int, it is left out of the JSON when
        /// unset rather than sent as 0.
        /// </summary>
        public int? antecipar { get; set; }
        /// <summary>
        /// Serialized as a JSON array of contact objects; a null list is omitted entirely.
        /// </summary>
        public List<PJ_Boleto_DadosContato> dados_contatos { get; set; }
    }

    public class PJ_Boleto_DadosContato
    {
        public string cargo { get; set; }
        public string nome { get; set; }
        public string documento { get; set; }
        public string telefone { get; set; }
        public string celular { get; set; }
        public string email { get; set; }
        /// <summary>
        /// Nested object whose fields are written under the endereco key.
        /// </summary>
        public DadosContatoEndereco endereco { get; set; }
    }

    public class DadosContatoEndereco
    {
        public string logradouro { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string bairro { get; set; }
        public string cidade { get; set; }
        public string uf { get; set; }
        public string cep { get; set; }
    }

    /// <summary>Retorno do registro ou da consulta de um boleto.</summary>
    public class PJ_Boleto_Ret
    {
        /// <summary>
        /// Nullable so that a reply omitting status or id_unico leaves them null rather than 0.
        /// </summary>
        public int? status { get; set; }
        public string msg { get; set; }
        public int? id_unico { get; set; }
        public string nossonumero { get; set; }
        public string nossonumero_formatado { get; set; }
        public int? banco_numero { get; set; }
        public string carteira { get; set; }
        public string token_facilitador { get; set; }
        public string linkBoleto { get; set; }
        public string linkGrupo { get; set; }
        public string linhaDigitavel { get; set; }
        public int? pedido_numero { get; set; }
        public string conta_beneficiario { get; set; }
        public string agencia_beneficiario { get; set; }
        public int? cod_cedente { get; set; }
        public string cod_empresa { get; set; }
        public string codigo_de_barras { get; set; }
        public string qrcode { get; set; }
        public string link_info { get; set; }
        /// <summary>
        /// Json.NET turns the date text into a DateTime; an absent value stays null.
        /// </summary>
        public DateTime? vencimento { get; set; }
    }

    /// <summary>Boleto da lista de transações (pagos ou não).</summary>
    public class PJ_Boleto_Pago
    {
        /// <summary>
        /// Unlike the request types, numbers, amounts and dates are typed here, so each reply value
        /// must convert to int, decimal or DateTime when read.
        /// </summary>
        public int? id_unico { get; set; }
        public int? id_unico_original { get; set; }
        public int? nosso_numero { get; set; }
        public string pedido_numero { get; set; }
        public int? duplicado { get; set; }
        public DateTime? data_vencimento { get; set; }
        public DateTime? data_pagamento { get; set; }
        public DateTime? data_credito { get; set; }
        /// <summary>
        /// decimal keeps amounts such as 10.10 exact, which a double would not.
        /// </summary>
        public decimal? valor { get; set; }
        public decimal? valor_original { get; set; }
        public decimal? valor_pago { get; set; }
        public decimal? valor_tarifa { get; set; }
        public decimal? valor_liquido { get; set; }
        public string forma_liquidacao { get; set; }
    }

    #endregion

    #region Credenciais

    /// <summary>Credencial de recebimento (boletos) a criar.</summary>
    public class PJ_Credencial
    {
        /// <summary>
        /// All strings, including valor_taxa_boleto and valor_taxa_pix, which go out with whatever
        /// formatting the caller gives them.
        /// </summary>
        public string nome_empresa { get; set; }
        public string conta_repasse { get; set; }
        public string agencia_repasse { get; set; }
        public string banco_repasse { get; set; }
        public string tipo_conta_repasse { get; set; }
        public string cnpj { get; set; }
        public string ddd { get; set; }
        public string telefone { get; set; }
        public string email { get; set; }
        public string endereco { get; set; }
        public string bairro { get; set; }
        public string cidade { get; set; }
        public string estado { get; set; }
        public string cep { get; set; }
        public string agencia { get; set; }
        public string identificador { get; set; }
        public string identificador_externo { get; set; }
        public string webhook { get; set; }
        public string nome_recebedor { get; set; }
        public string cnpj_recebedor { get; set; }
        public string valor_taxa_boleto { get; set; }
        public string valor_taxa_pix { get; set; }
    }

    /// <summary>Retorno da criação ou consulta de uma credencial.</summary>
    public class PJ_Credencial_Ret
    {
        /// <summary>
        /// Shared by Cria_Credencial and Consulta_Credencial. Creation is judged successful only by
        /// a non-empty credencial.
        /// </summary>
        public int? status { get; set; }
        public string msg { get; set; }
        public string credencial { get; set; }
        public string chave { get; set; }
        public string chave_webhook { get; set; }
        public string conta_virtual { get; set; }
        /// <summary>
        /// Read into decimal; it stays null when the reply omits it.
        /// </summary>
        public decimal? tarifa { get; set; }
        public decimal? tarifa_pix { get; set; }
    }

    /// <summary>Alteração do webhook de uma credencial.</summary>
    public class PJ_Credencial_Webhook
    {
        /// <summary>
        /// Not sent by any typed method here; the caller serializes it and passes the text to
        /// Credenciais_PJBank.Atualiza_Webhook.
        /// </summary>
        public string email { get; set; }
        public string webhook { get; set; }
    }

    #endregion

    #region Pagamentos

    public class PJ_Pagamentos
    {
        /// <summary>
        /// Only the fields the caller sets reach the JSON, since nulls are dropped during
        /// serialization.
        /// </summary>
        public string identificador { get; set; }
        public string valor { get; set; }
        public string data_pagamento { get; set; }
        public string data_vencimento { get; set; }
        public string nome_favorecido { get; set; }
        public string cnpj_favorecido { get; set; }
        public string descricao { get; set; }
        /// <summary>
        /// Nullable bool, so leaving it unset omits the key instead of sending false.
        /// </summary>
        public bool? notificacao_imediata { get; set; }
        public string banco_favorecido { get; set; }
        public string agencia_favorecido { get; set; }
        public string conta_favorecido { get; set; }
        public string tipo_conta_favorecido { get; set; }
        public string forma_pagamento { get; set; }
        public string pix_chave { get; set; }
        public string pix_tipo_chave { get; set; }
        public string qrcode { get; set; }
        public string valor_original { get; set; }
        public string tributo_multa { get; set; }
        public string tributo_encargos { get; set; }
        public string tipo_tributo { get; set; }
        public string cod_receita { get; set; }
        public string tributo_periodo { get; set; }
        public string nome_contribuinte { get; set; }
        public string tipo_contribuinte { get; set; }
        public string identificacao_contribuinte { get; set; }
        public string codigo_barras { get; set; }
    }

    public class PJ_Pagamentos_Lote
    {
        /// <summary>
        /// Envia_Pagamento posts this wrapper, so even a single payment goes out as {"lote":[...]}.
        /// </summary>
        public List<PJ_Pagamentos> lote { get; set; }
    }

    /// <summary>Retorno do envio ou da consulta de um pagamento.</summary>
    public class PJ_Pagamentos_Ret
    {
        /// <summary>
        /// Used both for the send reply and for status queries. Envia_Pagamento treats a missing
        /// id_operacao as failure and copies status (500 if absent) and msg into the error fields.
        /// </summary>
        public int? status { get; set; }
        public string msg { get; set; }
        public string id_operacao { get; set; }
        public string status_operacao { get; set; }
        public string detalhes { get; set; }
    }

    /// <summary>Comprovante ou documento de um pagamento (imagem = endereço do arquivo).</summary>
    public class PJ_Pagamentos_Comprovantes
    {
        /// <summary>
        /// imagem holds the address that Pagamentos_PJBank.Download_Comprovante takes as its url.
        /// </summary>
        public string arquivo { get; set; }
        public string nome { get; set; }
        public string tipo { get; set; }
        public string imagem { get; set; }
    }

    #endregion

    #region Contas digitais e conta rendimento

    public class PJ_ContasDigitais
    {
        /// <summary>
        /// Body for Cria_ContaDigital: all strings, with unset ones omitted.
        /// </summary>
        public string nome_empresa { get; set; }
        public string cnpj { get; set; }
        public string cep { get; set; }
        public string endereco { get; set; }
        public string numero { get; set; }
        public string bairro { get; set; }
        public string complemento { get; set; }
        public string cidade { get; set; }
        public string estado { get; set; }
        public string ddd { get; set; }
        public string telefone { get; set; }
        public string email { get; set; }
        public string agencia { get; set; }
        public string webhook { get; set; }
    }

    public class PJ_ContasDigitais_Ret
    {
        /// <summary>
        /// Cria_ContaDigital checks only credencial; the remaining fields are passed back to the
        /// caller untouched.
        /// </summary>
        public int? status { get; set; }
        public string msg { get; set; }
        public string credencial { get; set; }
        public string chave { get; set; }
        public string webhook_chave { get; set; }
    }

    public class PJ_ContasDigitais_Consulta
    {
        /// <summary>
        /// Filled from the object, or from the first array item, of the query reply. status is text
        /// here, unlike the numeric status of the other replies.
        /// </summary>
        public string banco { get; set; }
        public string agencia { get; set; }
        public string conta { get; set; }
        public string status { get; set; }
    }

    public class PJ_ContasDigitais_Adm
    {
        /// <summary>
        /// Serializes as {"email": ...} as the body of Cria_Administrador.
        /// </summary>
        public string email { get; set; }
    }

    /// <summary>Documento enviado para uma conta digital ou um pagamento (arquivo em Base64 no JSON).</summary>
    public class PJ_ContasDigitais_Docs
    {
        public string tipo { get; set; }
        public string nome { get; set; }
        /// <summary>
        /// Json.NET writes byte[] as a Base64 string, so the file content travels inside the JSON
        /// body.
        /// </summary>
        public byte[] arquivo { get; set; }
        /// <summary>
        /// These three are excluded from the body; the services put credencial and idTransacao in
        /// the path and chave in X-CHAVE.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore] public string credencial { get; set; }
        [Newtonsoft.Json.JsonIgnore] public string chave { get; set; }
        [Newtonsoft.Json.JsonIgnore] public string idTransacao { get; set; }
    }

    /// <summary>Extrato de uma conta digital num período.</summary>
    public class PJ_ContasDigitais_Extrato
    {
        /// <summary>
        /// Kept as text, exactly as received.
        /// </summary>
        public string saldo { get; set; }
        /// <summary>
        /// Initialized so that a reply without extrato, or with extrato null (ignored by
        /// Configuracao), leaves an empty list instead of null.
        /// </summary>
        public List<PJ_ContasDigitais_Movimento> extrato { get; set; } = new List<PJ_ContasDigitais_Movimento>();
    }

    public class PJ_ContasDigitais_Movimento
    {
        public string id_operacao { get; set; }
        public string tipo_transacao { get; set; }
        public string data_pagamento { get; set; }
        public string data_liquidacao { get; set; }
        public string valor { get; set; }
        public string historico { get; set; }
        public string codigo_consumidor { get; set; }
        /// <summary>
        /// Same type nested, so one entry can carry an origem_estorno movement with the same
        /// fields, or null when absent.
        /// </summary>
        public PJ_ContasDigitais_Movimento origem_estorno { get; set; }
        public string cnpj_favorecido { get; set; }
        public string nome_favorecido { get; set; }
        public string tarifa { get; set; }
        public string item_repasse { get; set; }
        public string natureza_transacao { get; set; }
    }

    public class PJ_ContaRendimento_Ret
    {
        /// <summary>
        /// CriarContaRendimento accepts the reply only when credencial is non-empty.
        /// </summary>
        public string credencial { get; set; }
        public string chave { get; set; }
    }

    public class PJ_ContaRendimento_Operacao
    {
        /// <summary>
        /// Json.NET matches property names regardless of case when reading, so a key that differs
        /// only in case still fills this. Operacao only needs the object to be non-null.
        /// </summary>
        public string IdOperacao { get; set; }
    }

    public class PJ_ContaRendimento_Detalhes
    {
        /// <summary>
        /// Non-nullable, so a value the reply omits reads as 0.
        /// </summary>
        public double Saldo { get; set; }
        public double RendimentoNoPeriodo { get; set; }
    }

    #endregion
}

namespace GoPJBank.Enums { }
namespace GoPJBank.Models.Requests { }
namespace GoPJBank.Models.Responses { }
namespace GoPJBank.Domain.Entities { }
namespace GoPJBank.Domain.Models { }
