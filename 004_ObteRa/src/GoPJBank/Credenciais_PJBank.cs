/*
 * Handles receiving credentials under recebimentos and stores parsed replies in novaCredencial and
 * credencialCons for the caller. Requests run through Executa, so a false return leaves the error
 * code and message in CodOcorrencia and MsgOcorrencia.
 */
using System.Net.Http;

namespace GoPJBank
{
    /// <summary>Credenciais de recebimento (boletos): criação, consulta e webhook (recebimentos).</summary>
    public class Credenciais_PJBank : Utils
    {
        /// <summary>Credencial criada por Cria_Credencial.</summary>
        public PJ_Credencial_Ret novaCredencial { get; private set; }
        /// <summary>Dados da credencial consultada (tarifas).</summary>
        public PJ_Credencial_Ret credencialCons { get; private set; }

        public Credenciais_PJBank(string urlServ, string authPass, bool ambienteProducao) : base(urlServ, authPass, ambienteProducao)
        {
        }

        public bool Cria_Credencial(PJ_Credencial credencial)
        {
            novaCredencial = null;
            // Creation carries no chave, so no X-CHAVE header goes out.
            string json = Executa(HttpMethod.Post, "recebimentos", credencial, null);
            if (json == null)
                return false;
            novaCredencial = Primeiro<PJ_Credencial_Ret>(json);
            // A 2xx reply without a non-empty credencial still counts as failure.
            return novaCredencial != null && !string.IsNullOrEmpty(novaCredencial.credencial);
        }

        public bool Consulta_Credencial(string credencial, string chave)
        {
            credencialCons = null;
            string json = Executa(HttpMethod.Get, "recebimentos/" + credencial, null, chave);
            if (json == null)
                return false;
            credencialCons = Primeiro<PJ_Credencial_Ret>(json);
            return credencialCons != null;
        }

        /// <summary>Altera o webhook (e o e-mail) da credencial; json = PJ_Credencial_Webhook.</summary>
        public bool Atualiza_Webhook(string json, string credencial, string chave)
        {
            // json is sent exactly as given, because Requisicao passes string bodies through
            // without serializing them. Turning a PJ_Credencial_Webhook into text is therefore
            // left to the caller.
            return Executa(HttpMethod.Put, "recebimentos/" + credencial, json, chave) != null;
        }
    }
}
