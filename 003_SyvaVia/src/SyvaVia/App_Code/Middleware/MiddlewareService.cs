/*
 * Sends authenticated requests to an HTTP middleware. Every request goes through SendAsync, which
 * builds a new HttpClient on the configured base address, gets a bearer token via AutenticarAsync,
 * then sends. The token header and its expiry are cached on the instance and shared by all calls
 * under a lock. ChamarWebServiceAsync posts form parameters to the soapConsumer endpoint, tagged
 * with a license id or customer document header, and turns failure responses into exceptions; the
 * DataSet and PDF variants parse its Body again. The synchronous wrappers run each async method on
 * the thread pool and block until it finishes.
 */
namespace SyvaVia.App_Code.Middleware
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading.Tasks;

    public class MiddlewareService
    {
        /// <summary>
        /// Guards _tokenExpiresIn, _authToken and _autenticarTask, so deciding whether to start a
        /// token request and reading the pending one happen together.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Credential text sent Base64-encoded in the Basic header of the token request.
        /// </summary>
        private readonly string _authValue;
        private readonly string _baseUri;
        /// <summary>
        /// Local time after which the cached token counts as expired; the default DateTime.MinValue
        /// forces a token request on the first call.
        /// </summary>
        private DateTime _tokenExpiresIn;
        private AuthenticationHeaderValue _authToken;
        /// <summary>
        /// Latest token request. Starting as a completed task lets callers that find a valid token
        /// await it without waiting.
        /// </summary>
        private Task _autenticarTask = Task.CompletedTask;

        public MiddlewareService(string baseUri, string authValue)
        {
            _baseUri = baseUri;
            _authValue = authValue;
        }

        #region Updates
        /// <summary>
        /// Task.Run moves the async call onto a thread-pool thread, so its continuations don't need
        /// the caller's synchronization context, and GetResult rethrows the original exception
        /// rather than an AggregateException.
        /// </summary>
        public MiddlewareResult ChamarWebService(
            string metodo,
            string idLicenca = null,
            string cnpjAdministradora = null,
            Dictionary<string, string> parametros = null,
            bool xml = false,
            bool pdf = false,
            bool retornarBase64 = false)
            => Task.Run(() => ChamarWebServiceAsync(metodo, idLicenca, cnpjAdministradora, parametros, xml, pdf, retornarBase64)).GetAwaiter().GetResult();
        #endregion

        #region Consulta
        public DataSet ChamarWebServiceDataSet(
            string metodo,
            string idLicenca = null,
            string cnpjAdministradora = null,
            Dictionary<string, string> parametros = null)
            => Task.Run(() => ChamarWebServiceDataSetAsync(metodo, idLicenca, cnpjAdministradora, parametros)).GetAwaiter().GetResult();

        public MiddlewareResultPdf ChamarWebServicePdf(
            string metodo,
            string idLicenca = null,
            string cnpjAdministradora = null,
            Dictionary<string, string> parametros = null,
            bool retornarBase64 = false)
            => Task.Run(() => ChamarWebServicePdfAsync(metodo, idLicenca, cnpjAdministradora, parametros, retornarBase64)).GetAwaiter().GetResult();

        #endregion

        #region Métodos

        /// <summary>
        /// Each blocking HTTP verb below wraps its async counterpart the same way ChamarWebService
        /// does.
        /// </summary>
        public HttpResponseMessage Get(string requestUri)
            => Task.Run(() => GetAsync(requestUri)).GetAwaiter().GetResult();

        public HttpResponseMessage Delete(string requestUri)
            => Task.Run(() => DeleteAsync(requestUri)).GetAwaiter().GetResult();

        public HttpResponseMessage Patch(string requestUri, HttpContent content)
            => Task.Run(() => PatchAsync(requestUri, content)).GetAwaiter().GetResult();

        public HttpResponseMessage Post(string requestUri, HttpContent content)
            => Task.Run(() => PostAsync(requestUri, content)).GetAwaiter().GetResult();

        public HttpResponseMessage Put(string requestUri, HttpContent content)
            => Task.Run(() => PutAsync(requestUri, content)).GetAwaiter().GetResult();

        public HttpResponseMessage Send(HttpRequestMessage request)
            => Task.Run(() => SendAsync(request)).GetAwaiter().GetResult();

        #endregion

        #region Base

        /// <summary>
        /// Puts a bearer header on the given client. If the cached expiry has passed, a token
        /// request is started with this client and stored in _autenticarTask; otherwise the cached
        /// header is copied onto the client. The expiry only advances once a token response
        /// arrives, so callers that check while a request is pending each start their own.
        /// </summary>
        private async Task AutenticarAsync(HttpClient httpClient)
        {
            // This setting is process-wide and is reassigned on every authentication check.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13; // TLS 1.1, TLS 1.2 e TLS 1.3
            Task autenticarTask;
            lock (_lock)
            {
                if (_tokenExpiresIn <= DateTime.Now)
                {
                    _autenticarTask = AutenticarHelperAsync(httpClient);
                }
                else if (_authToken != null)
                {
                    httpClient.DefaultRequestHeaders.Authorization = _authToken;
                }
                autenticarTask = _autenticarTask;
            }
            // Awaited outside the lock, since a lock can't span an await; a failed token request
            // rethrows here to the caller of SendAsync.
            await autenticarTask;
        }

        /// <summary>
        /// Client-credentials exchange: posts grant_type as a form body to auth/token, relative to
        /// the client's base address, with Basic authentication. It then caches the bearer header
        /// and sets the expiry to now plus ExpiresIn seconds; for example, ExpiresIn 3600 at 10:00
        /// gives 11:00. A non-success status throws with the body, or with the reason phrase when
        /// the body is empty, and leaves the cache unchanged.
        /// </summary>
        private async Task AutenticarHelperAsync(HttpClient httpClient)
        {
            var requestData = new Dictionary<string, string>
            {
                { "grant_type", "client_credentials" },
            };

            using (var request = new HttpRequestMessage())
            using (var requestContent = new FormUrlEncodedContent(requestData))
            {
                var authBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(_authValue));
                request.Content = requestContent;
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", authBase64);
                request.Method = HttpMethod.Post;
                request.RequestUri = new Uri("auth/token", UriKind.Relative);

                using (var response = await httpClient.SendAsync(request))
                {
                    var responseString = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        var authResult = JsonConvert.DeserializeObject<MiddlewareAuthResult>(responseString);
                        _authToken = new AuthenticationHeaderValue("Bearer", authResult.AccessToken);
                        // Needed for this request too, because AutenticarAsync copies the cached
                        // header only when the token was not expired.
                        httpClient.DefaultRequestHeaders.Authorization = _authToken;
                        _tokenExpiresIn = DateTime.Now.AddSeconds(authResult.ExpiresIn);
                    }
                    else
                    {
                        throw new Exception(string.IsNullOrEmpty(responseString) ? response.ReasonPhrase : responseString);
                    }
                }
            }
        }

        /// <summary>
        /// Puts method, pdf and retornarBase64 in the query string and sends the parameters
        /// form-encoded in the body. Booleans format as "True" or "False": metodo "X" with pdf true
        /// gives "soapConsumer?method=X&amp;pdf=True&amp;returnBase64=False". The xml flag travels
        /// as a header. The response must be a JSON MiddlewareResult, returned as-is on a success
        /// status.
        /// </summary>
        public async Task<MiddlewareResult> ChamarWebServiceAsync(
            string metodo,
            string idLicenca,
            string cnpjAdministradora,
            Dictionary<string, string> parametros,
            bool xml,
            bool pdf,
            bool retornarBase64)
        {
            FormUrlEncodedContent content = null;
            HttpRequestMessage request = new HttpRequestMessage();
            HttpResponseMessage response = null;
            var httpClient = new HttpClient
            {
                BaseAddress = new Uri(_baseUri, UriKind.Absolute),
            };

            try
            {
                request.Headers.Add("xml", xml.ToString());
                request.Method = HttpMethod.Post;
                request.RequestUri = new Uri(string.Format("soapConsumer?method={0}&pdf={1}&returnBase64={2}", metodo, pdf, retornarBase64), UriKind.Relative);

                if (parametros != null)
                {
                    content = new FormUrlEncodedContent(parametros);
                    request.Content = content;
                }

                // Starts true and is cleared by either header, so both headers may be sent
                // together. With neither, it throws before any network call.
                bool dadosObrigatoriosNaoInformados = true;
                if (!string.IsNullOrEmpty(idLicenca))
                {
                    dadosObrigatoriosNaoInformados = false;
                    request.Headers.Add("IdLicense", idLicenca);
                }
                if (!string.IsNullOrEmpty(cnpjAdministradora))
                {
                    dadosObrigatoriosNaoInformados = false;
                    request.Headers.Add("CustomerDocument", cnpjAdministradora);
                }
                if (dadosObrigatoriosNaoInformados)
                {
                    throw new Exception("É necessário informar o Id da licença ou o CNPJ do cliente");
                }

                response = await SendAsync(request);

                // An empty body throws the reason phrase even when the status was a success.
                string responseString = await response.Content.ReadAsStringAsync();
                if (string.IsNullOrEmpty(responseString))
                    throw new Exception(response.ReasonPhrase);

                var responseData = JsonConvert.DeserializeObject<MiddlewareResult>(responseString);
                // Failure mapping: "InadimplenciaZero" with status 300 becomes
                // ConsultaRepasseNotFoundException. An empty Body throws Message. Otherwise it
                // throws the text SepararErroException extracts, or the whole Body when no marker
                // is found.
                if (response.IsSuccessStatusCode)
                    return responseData;
                else if (metodo.Equals("InadimplenciaZero") && response.StatusCode == HttpStatusCode.MultipleChoices)
                    throw new ConsultaRepasseNotFoundException();
                else if (string.IsNullOrEmpty(responseData.Body))
                    throw new Exception(responseData.Message);
                else
                {
                    var msg = SepararErroException(responseData.Body);
                    if (msg != responseData.Body)
                        throw new Exception(msg);
                    else
                        throw new Exception(responseData.Body);
                }
            }
            finally
            {
                // The finally block releases these on the return path and on every throw; the
                // returned MiddlewareResult is already deserialized, so it doesn't depend on the
                // response.
                content?.Dispose();
                httpClient?.Dispose();
                request?.Dispose();
                response?.Dispose();
            }
        }

        /// <summary>
        /// Forces xml true, then loads Body as XML with its embedded schema into a new DataSet.
        /// </summary>
        public async Task<DataSet> ChamarWebServiceDataSetAsync(string metodo, string idLicenca = null, string cnpjAdministradora = null, Dictionary<string, string> parametros = null)
        {
            MiddlewareResult resultado = await ChamarWebServiceAsync(metodo, idLicenca, cnpjAdministradora, parametros, true, false, false);
            DataSet ds = new DataSet();
            using (var stringReader = new StringReader(resultado.Body))
            {
                ds.ReadXml(stringReader, XmlReadMode.ReadSchema);
            }
            return ds;
        }

        /// <summary>
        /// Forces pdf true and parses Body again as JSON into MiddlewareResultPdf; retornarBase64
        /// only reaches the query string.
        /// </summary>
        public async Task<MiddlewareResultPdf> ChamarWebServicePdfAsync(string metodo, string idLicenca = null, string cnpjAdministradora = null, Dictionary<string, string> parametros = null, bool retornarBase64 = false)
        {
            MiddlewareResult resultado = await ChamarWebServiceAsync(metodo, idLicenca, cnpjAdministradora, parametros, false, true, retornarBase64);
            return JsonConvert.DeserializeObject<MiddlewareResultPdf>(resultado.Body);
        }

        #endregion

        #region Métodos

        public async Task<HttpResponseMessage> DeleteAsync(string requestUri)
            => await SendAsync(requestUri, HttpMethod.Delete);

        public async Task<HttpResponseMessage> GetAsync(string requestUri)
            => await SendAsync(requestUri, HttpMethod.Get);

        public async Task<HttpResponseMessage> PatchAsync(string requestUri, HttpContent content)
            => await SendAsync(requestUri, new HttpMethod("PATCH"), content);

        public async Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content)
            => await SendAsync(requestUri, HttpMethod.Post, content);

        public async Task<HttpResponseMessage> PutAsync(string requestUri, HttpContent content)
            => await SendAsync(requestUri, HttpMethod.Put, content);

        public async Task<HttpResponseMessage> SendAsync(string requestUri, HttpMethod method, HttpContent content = null)
        {
            requestUri = requestUri.TrimStart('/');

            var request = new HttpRequestMessage
            {
                Content = content,
                Method = method,
                RequestUri = new Uri(requestUri, UriKind.Relative)
            };

            return await SendAsync(request);
        }

        /// <summary>
        /// Each send uses a new client and authenticates it first. The default completion option
        /// buffers the body before SendAsync returns, so the content stays readable after the
        /// client is disposed; the caller owns the returned response.
        /// </summary>
        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request)
        {
            var httpClient = new HttpClient
            {
                BaseAddress = new Uri(_baseUri, UriKind.Absolute),
            };

            try
            {
                await AutenticarAsync(httpClient);
                return await httpClient.SendAsync(request);
            }
            finally
            {
                httpClient?.Dispose();
            }
        }

        #endregion

        #region Privates

        /// <summary>
        /// GETs soapConsumer/refreshcache with the client as given and throws HttpRequestException
        /// on a non-success status.
        /// </summary>
        private async Task AtualizarCacheAsync(HttpClient httpClient)
        {
            using (var response = await httpClient.GetAsync(new Uri("soapConsumer/refreshcache", UriKind.Relative)))
            {
                response.EnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// Returns the trimmed text after the marker up to the next newline, or to the end when
        /// there is none. "a GoExceptionOperacional: Saldo baixo\n b" gives "Saldo baixo". Without
        /// the marker, the input comes back unchanged.
        /// </summary>
        private string SepararErroException(string erro)
        {
            var prefix = "GoExceptionOperacional: ";
            var erroIndex = erro.IndexOf(prefix);
            if (erroIndex != -1)
            {
                var semPrefixo = erroIndex + prefix.Length;
                var quebraLinha = erro.IndexOf("\n", semPrefixo);
                if (quebraLinha != -1)
                {
                    return erro.Substring(semPrefixo, quebraLinha - semPrefixo).Trim();
                }
                return erro.Substring(semPrefixo).Trim();
            }
            return erro;
        }

        #endregion
    }
}
