/*
 * Drives the payment operations of a digital account under contadigital/{credencial}/transacoes,
 * each request going through Executa with chave in X-CHAVE. A payment is sent as a batch and
 * identified afterwards by the id_operacao in the reply. The cancel, status and document calls
 * take that id as a path segment. Replies land in RetPagamento, StatusPagamentos and
 * ComprovantePagamentos, each cleared at the start of its call, while files are fetched separately
 * through Baixa into the inherited Documento.
 */
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

namespace GoPJBank
{
    /// <summary>
    /// Pagamentos (Pix, TED, boletos, tributos) de uma conta digital: envio, documentos, aprovação,
    /// cancelamento e comprovantes (contadigital/{credencial}/transacoes).
    /// </summary>
    public class Pagamentos_PJBank : Utils
    {
        /// <summary>Retorno do último envio.</summary>
        public PJ_Pagamentos_Ret RetPagamento { get; private set; }
        /// <summary>Situação do pagamento consultado.</summary>
        public PJ_Pagamentos_Ret StatusPagamentos { get; private set; }
        /// <summary>Comprovantes/documentos do pagamento consultado.</summary>
        public List<PJ_Pagamentos_Comprovantes> ComprovantePagamentos { get; private set; }

        public Pagamentos_PJBank(string urlServ, string authPass, bool ambienteProducao) : base(urlServ, authPass, ambienteProducao)
        {
        }

        public bool Envia_Pagamento(PJ_Pagamentos_Lote lote, string credencial, string chave)
        {
            RetPagamento = null;
            string json = Executa(HttpMethod.Post, "contadigital/" + credencial + "/transacoes", lote, chave);
            if (json == null)
                return false;
            RetPagamento = Primeiro<PJ_Pagamentos_Ret>(json);
            // A 2xx reply without id_operacao becomes a failure. CodOcorrencia takes the reply's
            // status, or 500 when there is no reply object or no status, and MsgOcorrencia takes
            // its msg.
            if (RetPagamento == null || string.IsNullOrEmpty(RetPagamento.id_operacao))
            {
                CodOcorrencia = RetPagamento?.status ?? 500;
                MsgOcorrencia = RetPagamento?.msg;
                return false;
            }
            return true;
        }

        /// <summary>Anexa um documento (guia, fatura...) ao pagamento doc.idTransacao.</summary>
        public bool Envia_Documentos(PJ_ContasDigitais_Docs doc)
        {
            // doc's credencial, idTransacao and chave are not serialized, so they go only into the
            // path and header; the reply body is discarded.
            return Executa(HttpMethod.Post, "contadigital/" + doc.credencial + "/transacoes/" + doc.idTransacao + "/documentos", doc, doc.chave) != null;
        }

        public bool Cancela_Pagamento(string id_operacao, string credencial, string chave)
        {
            // Success is judged only by a 2xx status; the reply body is not read.
            return Executa(HttpMethod.Delete, "contadigital/" + credencial + "/transacoes/" + id_operacao, null, chave) != null;
        }

        public bool Consulta_Status_Aprovacao(string id_operacao, string credencial, string chave)
        {
            StatusPagamentos = null;
            string json = Executa(HttpMethod.Get, "contadigital/" + credencial + "/transacoes/" + id_operacao, null, chave);
            if (json == null)
                return false;
            StatusPagamentos = Primeiro<PJ_Pagamentos_Ret>(json);
            return StatusPagamentos != null;
        }

        /// <summary>Comprovantes do pagamento.</summary>
        public bool Consulta_Docs_Pagamento(string id_operacao, string credencial, string chave)
        {
            return Documentos("contadigital/" + credencial + "/transacoes/" + id_operacao + "/documentos", chave);
        }

        /// <summary>Comprovantes e documentos de um débito da conta (lista COMPROVANTE e DOCUMENTO).</summary>
        public bool Consulta_Docs_DebitoPJ(string id_operacao, string credencial, string chave)
        {
            return Documentos("contadigital/" + credencial + "/transacoes/" + id_operacao + "/documentos?todos=1", chave);
        }

        private bool Documentos(string caminho, string chave)
        {
            ComprovantePagamentos = null;
            string json = Executa(HttpMethod.Get, caminho, null, chave);
            if (json == null)
                return false;
            // Read as a whole list rather than through Primeiro, so every item is kept.
            ComprovantePagamentos = JsonConvert.DeserializeObject<List<PJ_Pagamentos_Comprovantes>>(json, Configuracao);
            return true;
        }

        /// <summary>Baixa o arquivo do comprovante (endereço em imagem) para Documento.</summary>
        public bool Download_Comprovante(string url, string chave)
        {
            // Unlike Contas_Digitais_PJBank.Download_Documentos, this sends chave in X-CHAVE with
            // the download.
            return Baixa(url, chave);
        }
    }
}
