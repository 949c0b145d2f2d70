/*
 * Calls the contadigital endpoints and keeps parsed replies in public properties for the caller to
 * read after a true return. Every request goes through Executa, which clears CodOcorrencia and
 * MsgOcorrencia, then returns the body on 2xx or returns null after recording the error. The
 * credential travels in the path and chave in the X-CHAVE header. The administrator and document
 * calls copy any "msg" from a successful reply into MsgOcorrencia through Mensagem, so that
 * property can hold text even when the call succeeded.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;

namespace GoPJBank
{
    /// <summary>
    /// Contas digitais: abertura, consulta, administradores, documentos, extrato e webhook
    /// (contadigital).
    /// </summary>
    public class Contas_Digitais_PJBank : Utils
    {
        /// <summary>Credencial da conta aberta por Cria_ContaDigital.</summary>
        public PJ_ContasDigitais_Ret novaContaDigital { get; private set; }
        /// <summary>Dados da conta consultada.</summary>
        public PJ_ContasDigitais_Consulta contaDigitalDetalhes { get; private set; }
        /// <summary>Saldo e lançamentos do período consultado.</summary>
        public PJ_ContasDigitais_Extrato MovimentacaoPeriodo { get; private set; }

        /// <summary>
        /// Both constructors lead to the same base setup; the PJ_Param overload only reads urlServ,
        /// authPass and ambienteProducao from it.
        /// </summary>
        public Contas_Digitais_PJBank(string urlServ, string authPass, bool ambienteProducao) : base(urlServ, authPass, ambienteProducao)
        {
        }

        public Contas_Digitais_PJBank(PJ_Param param) : base(param)
        {
        }

        public bool Cria_ContaDigital(PJ_ContasDigitais conta)
        {
            novaContaDigital = null;
            // Creation passes a null chave, so no X-CHAVE header is sent.
            string json = Executa(HttpMethod.Post, "contadigital", conta, null);
            if (json == null)
                return false;
            novaContaDigital = Primeiro<PJ_ContasDigitais_Ret>(json);
            // Success needs a non-empty credencial in the parsed reply, not just a 2xx status.
            return novaContaDigital != null && !string.IsNullOrEmpty(novaContaDigital.credencial);
        }

        public bool Consulta_ContaDigital(string credencial, string chave)
        {
            contaDigitalDetalhes = null;
            string json = Executa(HttpMethod.Get, "contadigital/" + credencial, null, chave);
            if (json == null)
                return false;
            contaDigitalDetalhes = Primeiro<PJ_ContasDigitais_Consulta>(json);
            return contaDigitalDetalhes != null;
        }

        public bool Cria_Administrador(PJ_ContasDigitais_Adm adm, string credencial, string chave)
        {
            string json = Executa(HttpMethod.Post, "contadigital/" + credencial + "/administradores", adm, chave);
            if (json != null)
                MsgOcorrencia = Mensagem(json);
            return json != null;
        }

        public bool Exclui_Administrador(string email, string credencial, string chave)
        {
            // The e-mail is URL-encoded because it becomes a path segment; an '@', for example, is
            // sent as %40.
            string json = Executa(HttpMethod.Delete, "contadigital/" + credencial + "/administradores/" + WebUtility.UrlEncode(email), null, chave);
            if (json != null)
                MsgOcorrencia = Mensagem(json);
            return json != null;
        }

        /// <summary>Situação do administrador na conta; vazio quando ele não está (mais) na conta.</summary>
        public string Consulta_Status_Administrador(string email, string credencial, string chave)
        {
            string json = Executa(HttpMethod.Get, "contadigital/" + credencial + "/administradores/" + WebUtility.UrlEncode(email), null, chave);
            // Executa gives null on an error and "" on an empty success body, and both lead to an
            // empty string. Only CodOcorrencia tells an error apart from an absent administrator.
            if (string.IsNullOrWhiteSpace(json))
                return string.Empty;
            var adm = Primeiro<Newtonsoft.Json.Linq.JObject>(json);
            // A missing or null "status" casts to null, which is then turned into an empty string.
            return adm == null ? string.Empty : (string)adm["status"] ?? string.Empty;
        }

        /// <summary>Envia um documento da conta (contrato social, documento do sócio...).</summary>
        public bool Documentos_ContaDigital(PJ_ContasDigitais_Docs doc)
        {
            // doc.credencial and doc.chave carry JsonIgnore, so they reach only the path and the
            // header, never the body.
            string json = Executa(HttpMethod.Post, "contadigital/" + doc.credencial + "/documentos", doc, doc.chave);
            if (json != null)
                MsgOcorrencia = Mensagem(json);
            return json != null;
        }

        /// <summary>Baixa um documento (endereço completo) para Documento.</summary>
        public bool Download_Documentos(string url)
        {
            // Baixa is called with a null chave, so no X-CHAVE is sent; the bytes end up in
            // Documento.
            return Baixa(url, null);
        }

        /// <summary>Extrato da conta entre as datas (MM/dd/yyyy).</summary>
        public bool Extrato_ContaDigital(string credencial, string chave, DateTime dataInicio, DateTime dataFim)
        {
            MovimentacaoPeriodo = null;
            // Both dates are written month first with the invariant culture, so the text does not
            // depend on the machine's locale. They are then URL-encoded because the slashes sit in
            // the query string.
            string json = Executa(HttpMethod.Get, "contadigital/" + credencial + "/extratos?data_inicio=" +
                                  WebUtility.UrlEncode(dataInicio.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)) + "&data_fim=" +
                                  WebUtility.UrlEncode(dataFim.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)), null, chave);
            if (json == null)
                return false;
            // The body is deserialized directly rather than through Primeiro, so an array reply is
            // not unwrapped to its first item.
            MovimentacaoPeriodo = JsonConvert.DeserializeObject<PJ_ContasDigitais_Extrato>(json, Configuracao);
            return true;
        }

        /// <summary>Altera o endereço de webhook da conta.</summary>
        public bool Atualiza_Webhook(string webhook, string credencial, string chave)
        {
            // The anonymous object serializes as {"webhook": value}. Because Configuracao drops
            // nulls, a null webhook sends an empty object.
            return Executa(HttpMethod.Put, "contadigital/" + credencial, new { webhook }, chave) != null;
        }

        private static string Mensagem(string json)
        {
            try
            {
                var obj = Primeiro<Newtonsoft.Json.Linq.JObject>(json);
                // A body without "msg" yields null.
                return obj == null ? null : (string)obj["msg"];
            }
            catch (JsonException)
            {
                // A success body that is not JSON is tolerated here, so the request still reports
                // success and only the message is lost.
                return null;
            }
        }
    }
}
