using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GoPJBank
{
    /// <summary>
    /// Requisições REST ao middleware do PJBank. O endereço base (urlServ) e a senha do middleware
    /// (authPass, no cabeçalho X-AUTH-PASS) vêm de PJ_Param; a credencial vai no caminho e a chave
    /// no cabeçalho X-CHAVE. Os serviços (boletos, pagamentos, contas) derivam desta classe.
    /// </summary>
    public class Utils : IDisposable
    {
        protected readonly string _urlServ;
        protected readonly string _authPass;
        protected readonly bool _ambienteProducao;
        private HttpClient _cliente;

        /// <summary>Código da última ocorrência (0 = sem erro; status HTTP ou o "status" do retorno).</summary>
        public int CodOcorrencia { get; protected set; }
        /// <summary>Mensagem da última ocorrência.</summary>
        public string MsgOcorrencia { get; protected set; }
        /// <summary>Arquivo baixado pelo último download (comprovante, documento).</summary>
        public byte[] Documento { get; protected set; }

        protected static readonly JsonSerializerSettings Configuracao = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore
        };

        public Utils(string urlServ, string authPass, bool ambienteProducao)
        {
            _urlServ = urlServ == null ? "" : (urlServ.EndsWith("/") ? urlServ : urlServ + "/");
            _authPass = authPass;
            _ambienteProducao = ambienteProducao;
        }

        public Utils(PJ_Param param) : this(param.urlServ, param.authPass, param.ambienteProducao)
        {
        }

        private HttpClient Cliente
        {
            get
            {
                if (_cliente == null)
                {
                    _cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
                    _cliente.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    if (!string.IsNullOrEmpty(_authPass))
                        _cliente.DefaultRequestHeaders.Add("X-AUTH-PASS", _authPass);
                }
                return _cliente;
            }
        }

        /// <summary>
        /// Requisição (GET) a um endereço completo (links públicos de boleto, arquivos), com um
        /// cabeçalho opcional (ex.: X-CHAVE-CONTA e a chave da conta).
        /// </summary>
        public HttpResponseMessage Requisicao_Links(string url, string cabecalho, string valor)
        {
            var req = new HttpRequestMessage(HttpMethod.Get, url);
            if (!string.IsNullOrEmpty(cabecalho) && valor != null)
                req.Headers.Add(cabecalho, valor);
            return Cliente.SendAsync(req).Result;
        }

        /// <summary>Consulta (GET) ao middleware com um cabeçalho (ex.: X-CHAVE).</summary>
        public HttpResponseMessage Requisicao_Consulta(string caminho, string cabecalho, string valor)
        {
            return Requisicao_Dinamica(HttpMethod.Get, caminho, null, cabecalho, valor, null, null);
        }

        /// <summary>
        /// Requisição ao middleware (caminho relativo a urlServ) com corpo JSON opcional e até dois
        /// cabeçalhos (nome/valor; nulos são ignorados).
        /// </summary>
        public HttpResponseMessage Requisicao_Dinamica(HttpMethod metodo, string caminho, string json,
                                                       string cabecalho1, string valor1, string cabecalho2, string valor2)
        {
            var req = new HttpRequestMessage(metodo, _urlServ + caminho);
            if (json != null)
                req.Content = new StringContent(json, Encoding.UTF8, "application/json");
            if (!string.IsNullOrEmpty(cabecalho1) && valor1 != null)
                req.Headers.Add(cabecalho1, valor1);
            if (!string.IsNullOrEmpty(cabecalho2) && valor2 != null)
                req.Headers.Add(cabecalho2, valor2);
            return Cliente.SendAsync(req).Result;
        }

        /// <summary>Requisição com a chave de acesso da credencial (X-CHAVE).</summary>
        protected HttpResponseMessage Requisicao(HttpMethod metodo, string caminho, object corpo, string chave)
        {
            string json = corpo == null ? null : (corpo as string ?? JsonConvert.SerializeObject(corpo, Configuracao));
            return Requisicao_Dinamica(metodo, caminho, json, "X-CHAVE", chave, null, null);
        }

        /// <summary>
        /// Executa a requisição; em sucesso (2xx) devolve o corpo e zera a ocorrência, senão grava
        /// código e mensagem (TrataErro) e devolve null.
        /// </summary>
        protected string Executa(HttpMethod metodo, string caminho, object corpo, string chave)
        {
            CodOcorrencia = 0;
            MsgOcorrencia = null;
            using (HttpResponseMessage ret = Requisicao(metodo, caminho, corpo, chave))
            {
                if ((int)ret.StatusCode >= 200 && (int)ret.StatusCode < 300)
                    return ret.Content == null ? "" : ret.Content.ReadAsStringAsync().Result;

                int cod = 0;
                string msg = null;
                TrataErro(ret, ref cod, ref msg);
                CodOcorrencia = cod;
                MsgOcorrencia = msg;
                return null;
            }
        }

        /// <summary>Lê do corpo um objeto ou o primeiro item de uma lista.</summary>
        protected static T Primeiro<T>(string json) where T : class
        {
            if (string.IsNullOrWhiteSpace(json))
                return null;
            JToken tk = JToken.Parse(json);
            if (tk.Type == JTokenType.Array)
                tk = ((JArray)tk).Count > 0 ? tk[0] : null;
            return tk == null ? null : tk.ToObject<T>(JsonSerializer.Create(Configuracao));
        }

        /// <summary>Baixa um arquivo (endereço completo) para Documento.</summary>
        protected bool Baixa(string url, string chave)
        {
            Documento = null;
            CodOcorrencia = 0;
            MsgOcorrencia = null;
            using (HttpResponseMessage ret = Requisicao_Links(url, "X-CHAVE", chave))
            {
                if ((int)ret.StatusCode >= 200 && (int)ret.StatusCode < 300)
                {
                    Documento = ret.Content.ReadAsByteArrayAsync().Result;
                    return true;
                }
                int cod = 0;
                string msg = null;
                TrataErro(ret, ref cod, ref msg);
                CodOcorrencia = cod;
                MsgOcorrencia = msg;
                return false;
            }
        }

        /// <summary>
        /// Código e mensagem de um retorno de erro: o "status"/"msg" do JSON quando houver, senão o
        /// status HTTP e o corpo (ou a descrição do status).
        /// </summary>
        public void TrataErro(HttpResponseMessage retorno, ref int codOcorrencia, ref string msgOcorrencia)
        {
            codOcorrencia = (int)retorno.StatusCode;
            string corpo = retorno.Content == null ? null : retorno.Content.ReadAsStringAsync().Result;
            msgOcorrencia = string.IsNullOrWhiteSpace(corpo) ? retorno.ReasonPhrase : corpo;
            try
            {
                JToken tk = JToken.Parse(corpo);
                if (tk.Type == JTokenType.Array && ((JArray)tk).Count > 0)
                    tk = tk[0];
                if (tk.Type == JTokenType.Object)
                {
                    if (tk["status"] != null && int.TryParse(tk["status"].ToString(), out int cod))
                        codOcorrencia = cod;
                    if (tk["msg"] != null)
                        msgOcorrencia = tk["msg"].ToString();
                }
            }
            catch (Exception)
            {
                // Corpo que não é JSON: fica o texto recebido
            }
        }

        public void Dispose()
        {
            if (_cliente != null)
                _cliente.Dispose();
            _cliente = null;
            GC.SuppressFinalize(this);
        }
    }
}
