using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;

namespace GoPJBank
{
    /// <summary>
    /// Boletos de uma credencial de recebimento: registro, consulta, cancelamento e lista de pagos
    /// (recebimentos/{credencial}/transacoes).
    /// </summary>
    public class Boletos_PJBank : Utils
    {
        /// <summary>Retorno do último registro (Gera_Boleto).</summary>
        public PJ_Boleto_Ret novoBoleto { get; private set; }
        /// <summary>Retorno da última consulta de um boleto (Consulta_Detalhes_Boleto).</summary>
        public PJ_Boleto_Ret boletoDetalhes { get; private set; }
        /// <summary>Boletos das últimas consultas de lista (Consulta_BoletosPagos, Consulta_Boletos_Jaldatix).</summary>
        public List<PJ_Boleto_Pago> boletosPagos { get; private set; }

        public Boletos_PJBank(string urlServ, string authPass, bool ambienteProducao) : base(urlServ, authPass, ambienteProducao)
        {
        }

        /// <summary>Registra o boleto na credencial; true quando o serviço devolve o boleto criado.</summary>
        public bool Gera_Boleto(PJ_Boleto boleto, string credencial)
        {
            novoBoleto = null;
            string json = Executa(HttpMethod.Post, "recebimentos/" + credencial + "/transacoes", boleto, null);
            if (json == null)
                return false;
            novoBoleto = Primeiro<PJ_Boleto_Ret>(json);
            return novoBoleto != null && novoBoleto.id_unico != null;
        }

        /// <summary>Consulta um boleto pelo id único.</summary>
        public bool Consulta_Detalhes_Boleto(int id_unico, string credencial, string chave)
        {
            boletoDetalhes = null;
            string json = Executa(HttpMethod.Get, "recebimentos/" + credencial + "/transacoes/" + id_unico, null, chave);
            if (json == null)
                return false;
            boletoDetalhes = Primeiro<PJ_Boleto_Ret>(json);
            return boletoDetalhes != null;
        }

        /// <summary>Cancela (baixa) o boleto pelo número do pedido.</summary>
        public bool Cancela_Boleto(int pedido_numero, string credencial, string chave)
        {
            return Executa(HttpMethod.Delete, "recebimentos/" + credencial + "/transacoes/" + pedido_numero, null, chave) != null;
        }

        /// <summary>Boletos pagos no período (datas MM/dd/yyyy).</summary>
        public bool Consulta_BoletosPagos(DateTime dataInicio, DateTime dataFim, string credencial, string chave)
        {
            return Lista("recebimentos/" + credencial + "/transacoes?pago=1&data_inicio=" + WebUtility.UrlEncode(dataInicio.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)) +
                         "&data_fim=" + WebUtility.UrlEncode(dataFim.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)), chave);
        }

        /// <summary>Boleto(s) de um número bancário (nosso número), pagos ou não.</summary>
        public bool Consulta_Boletos_Jaldatix(int nroBancario, string credencial, string chave)
        {
            return Lista("recebimentos/" + credencial + "/transacoes?nosso_numero=" + nroBancario, chave);
        }

        private bool Lista(string caminho, string chave)
        {
            boletosPagos = null;
            string json = Executa(HttpMethod.Get, caminho, null, chave);
            if (json == null)
                return false;
            boletosPagos = string.IsNullOrWhiteSpace(json) ? new List<PJ_Boleto_Pago>() : JsonConvert.DeserializeObject<List<PJ_Boleto_Pago>>(json, Configuracao);
            return true;
        }
    }
}
