/*
 * Wraps the contarendimento endpoints under contadigital/{credencial}. Each call goes through the
 * inherited Executa, which returns the body on 2xx, or returns null after recording CodOcorrencia
 * and MsgOcorrencia. Each method that reads a reply clears its result property first, so after a
 * failed call the property is null and holds nothing from an earlier call. Aportar and Resgatar
 * share Operacao and differ only in the last path segment.
 */
using System.Net.Http;

namespace GoPJBank
{
    /// <summary>
    /// Conta rendimento ligada a uma conta digital: abertura, aporte, resgate, consulta e
    /// encerramento (contadigital/{credencial}/contarendimento).
    /// </summary>
    public class Conta_Rendimento_PJBank : Utils
    {
        /// <summary>
        /// Set only by CriarContaRendimento; after a true return it holds the new account's
        /// credencial and chave.
        /// </summary>
        public PJ_ContaRendimento_Ret novaContaRend { get; private set; }
        public PJ_ContaRendimento_Operacao retAporteResgate { get; private set; }
        public PJ_ContaRendimento_Detalhes dadosContaRendDetal { get; private set; }

        public Conta_Rendimento_PJBank(PJ_Param param) : base(param)
        {
        }

        /// <summary>Abre a conta rendimento; fornecedor = documento, nome, identificador, url_callback.</summary>
        public bool CriarContaRendimento(string credencialContaDigital, object fornecedor)
        {
            novaContaRend = null;
            string json = Executa(HttpMethod.Post, "contadigital/" + credencialContaDigital + "/contarendimento", fornecedor, null);
            if (json == null)
                return false;
            novaContaRend = Primeiro<PJ_ContaRendimento_Ret>(json);
            // A 2xx reply whose credencial is missing or empty still returns false, with
            // CodOcorrencia left at 0 by Executa.
            return novaContaRend != null && !string.IsNullOrEmpty(novaContaRend.credencial);
        }

        public bool Aportar(string credencialContaDigital, string credencialContaRend, object valores)
        {
            return Operacao(credencialContaDigital, credencialContaRend, "aportes", valores);
        }

        public bool Resgatar(string credencialContaDigital, string credencialContaRend, object valores)
        {
            return Operacao(credencialContaDigital, credencialContaRend, "resgates", valores);
        }

        private bool Operacao(string credencialContaDigital, string credencialContaRend, string tipo, object valores)
        {
            retAporteResgate = null;
            // tipo becomes the final path segment. For example, credentials A and B with "aportes"
            // give contadigital/A/contarendimento/B/aportes. No X-CHAVE header is sent because
            // chave is null.
            string json = Executa(HttpMethod.Post, "contadigital/" + credencialContaDigital + "/contarendimento/" + credencialContaRend + "/" + tipo, valores, null);
            if (json == null)
                return false;
            retAporteResgate = Primeiro<PJ_ContaRendimento_Operacao>(json);
            return retAporteResgate != null;
        }

        public bool ConsultarContaRendimento(string credencialContaDigital, string credencialContaRend)
        {
            dadosContaRendDetal = null;
            string json = Executa(HttpMethod.Get, "contadigital/" + credencialContaDigital + "/contarendimento/" + credencialContaRend, null, null);
            if (json == null)
                return false;
            dadosContaRendDetal = Primeiro<PJ_ContaRendimento_Detalhes>(json);
            return dadosContaRendDetal != null;
        }

        public bool EncerrarContaRendimento(string credencialContaDigital, string credencialContaRend)
        {
            // Only the HTTP outcome decides the result; the reply body is discarded.
            return Executa(HttpMethod.Delete, "contadigital/" + credencialContaDigital + "/contarendimento/" + credencialContaRend, null, null) != null;
        }
    }
}
