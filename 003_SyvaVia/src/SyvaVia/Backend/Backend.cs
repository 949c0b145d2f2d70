/*
 * Builds, sends and interprets HTTP calls to a backend API. The base address comes from
 * DefinirEnderecoApi or, while that is unset, from the EnderecoApiBackend app setting. Backend
 * creates a BackendRequest carrying client, host, query string and user headers, and the caller
 * fills in the message through Configurar. The caller then sends it with Enviar or ObterResponse
 * over one shared HttpClient, and ThrowExceptionIfUnsuccessful turns error statuses into
 * exceptions. BackendRequest and BackendResponse dispose themselves at the end of sending or
 * handling, so each serves a single exchange.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Security;
using Newtonsoft.Json;

namespace SyvaVia.Backend
{
    public static class Backend
    {
        /// <summary>
        /// Set by DefinirEnderecoApi; while null, the app setting is read instead.
        /// </summary>
        public static string? EnderecoApi { get; private set; } = null;

        public const string JsonContentType = "application/json";

        /// <summary>
        /// One client is shared by every request in the process instead of one per call.
        /// </summary>
        internal static readonly HttpClient httpClient = new HttpClient();

        static Backend()
        {
            // Adds TLS 1.1 and 1.2 to the protocols already allowed; the OR keeps any existing
            // flags. Being in the static constructor, it runs before any member of Backend is
            // used.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        public static bool ObterBackendHabilitado(string funcao)
        {
            // Without a configured address the backend counts as disabled, and the database is not
            // queried.
            if (string.IsNullOrEmpty(EnderecoApi ?? ConfigurationManager.AppSettings["EnderecoApiBackend"]))
                return false;

            var strConn = BaseUtility.Retorna_StringConexao();
            return ObterBackendHabilitado(funcao, strConn);
        }

        public static bool ObterBackendHabilitado(string funcao, string connectionString)
        {
            // The parameter name is the function name plus _BACKEND in single quotes: funcao "X"
            // looks up 'X_BACKEND'.
            string descFunc = "'" + funcao + "_BACKEND'";
            ParamSistema regParam = new ParamSistema(connectionString);
            var dt = regParam.ListarParametrosValorDT(0, descFunc, 50);
            if (dt.Rows.Count == 0)
                return false;

            // Enabled only when the first column of the first row is exactly the string "1". A
            // missing row, another value or a non-string column all mean disabled.
            return (dt.Rows[0][0] as string == "1");
        }

        public static BackendRequest CriarRequest()
        {
            // This overload needs a current Membership user to take the user name from.
            var usuario = Membership.GetUser().UserName;
            var hostAndQueryString = BaseUtility.Recupera_Host();
            return CriarRequest(usuario, hostAndQueryString);
        }

        public static BackendRequest CriarRequest(string userName)
        {
            var hostAndQueryString = BaseUtility.Recupera_Host();
            return CriarRequest(userName, hostAndQueryString);
        }

        /// <summary>
        /// hostAndQueryString needs at least two entries: index 0 feeds the host header and index 1
        /// the query-string header. The message has no URI or content yet and keeps
        /// HttpRequestMessage's default GET method, so callers set these, for instance through
        /// Configurar, before sending.
        /// </summary>
        public static BackendRequest CriarRequest(string userName, string[] hostAndQueryString)
        {
            var httpRequest = new HttpRequestMessage
            {
                Headers = { { "Talnevan-IdentificacaoCliente", DadosLicenca.IdentifCliente },
                            { "Talnevan-UserHost", hostAndQueryString[0] },
                            { "Talnevan-UserQueryString", hostAndQueryString[1] },
                            { "Talnevan-Username", userName } }
            };
            return new BackendRequest(httpRequest);
        }

        public static BackendUriBuilder CriarUriBuilder(string path)
        {
            string enderecoApi = EnderecoApi ?? ConfigurationManager.AppSettings["EnderecoApiBackend"];
            if (string.IsNullOrEmpty(enderecoApi))
                throw new Exception("O endereço da API de backend não foi preenchido");
            // Surrounding slashes are trimmed from each segment, so a base of "X/" with path "/y"
            // gives "X/y".
            return CriarUriBuilderBase(enderecoApi).AddPath(path);
        }

        public static BackendUriBuilder CriarUriBuilder(string baseAddress, string path)
        {
            return CriarUriBuilderBase(baseAddress).AddPath(path);
        }

        private static BackendUriBuilder CriarUriBuilderBase(string baseAddress)
            => new BackendUriBuilder(baseAddress);

        public static void DefinirEnderecoApi(string enderecoApi)
        {
            Backend.EnderecoApi = enderecoApi;
        }

        /// <summary>
        /// Status 400 reads the body as a ServiceResult and throws GoExceptionOperacional with the
        /// first error's message, or GoException when the body is empty or lists no errors. 401 and
        /// 403 throw fixed messages, any other non-2xx status throws HttpRequestException from
        /// EnsureSuccessStatusCode, and 2xx returns normally.
        /// </summary>
        internal static void ThrowExceptionIfUnsuccessful(HttpResponseMessage response)
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                    var content = response.Content.ReadAsString();
                    if (string.IsNullOrEmpty(content))
                        ThrowEmptyBadRequest();
                    var result = JsonConvert.DeserializeObject<ServiceResult>(content);
                    if (result.Errors.Count == 0)
                        ThrowEmptyBadRequest();
                    throw new GoExceptionOperacional(result.Errors[0].Message);
                case HttpStatusCode.Unauthorized:
                    throw new GoExceptionOperacional("Falha na autenticação do usuário ou da licença");
                case HttpStatusCode.Forbidden:
                    throw new GoExceptionOperacional("Usuário não possui permissão para a função");
                default:
                    response.EnsureSuccessStatusCode();
                    break;
            }
        }

        private static void ThrowEmptyBadRequest()
        {
            throw new GoException("Backend respondeu com 400 - Bad Request sem informar o erro");
        }
    }

    /// <summary>
    /// Owns the outgoing HttpRequestMessage and disposes it once the request is sent or its
    /// configuration fails.
    /// </summary>
    public class BackendRequest : IDisposable
    {
        public HttpRequestMessage Message { get; private set; }

        private bool _disposedValue;

        public BackendRequest(HttpRequestMessage message)
        {
            Message = message ?? throw new ArgumentNullException(nameof(message));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    Message?.Dispose();
                }
                _disposedValue = true;
                // Message is cleared after disposal, so later reads of it return null rather than
                // a disposed message.
                Message = null!;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs the caller's setup on the message and returns this for chaining. If the setup
        /// throws, the request is disposed before the exception is rethrown, so a half-configured
        /// message is not left open.
        /// </summary>
        public BackendRequest Configurar(Action<HttpRequestMessage> action)
        {
            try
            {
                action(Message);
            }
            catch
            {
                Dispose();
                throw;
            }
            
            return this;
        }

        public async Task<BackendRequest> ConfigurarAsync(Func<HttpRequestMessage, Task> func)
        {
            try
            {
                await func(Message);
            }
            catch
            {
                Dispose();
                throw;
            }

            return this;
        }

        /// <summary>
        /// Task.Run moves the async send off the caller's synchronization context, so blocking with
        /// GetResult does not wait on a context the continuation needs.
        /// </summary>
        public void Enviar()
            => Task.Run(async () => await EnviarAsync()).GetAwaiter().GetResult();
        public void Enviar(Action<BackendResponse> action)
            => Task.Run(async () => await EnviarAsync(action)).GetAwaiter().GetResult();
        public void Enviar(Func<BackendResponse, Task> func)
            => Task.Run(async () => await EnviarAsync(func)).GetAwaiter().GetResult();

        public async Task EnviarAsync(bool throwIfUnsuccessful = true)
        {
            // using (this) makes each send one-shot: the request and its message are disposed
            // after the response is handled, even when an exception is thrown.
            using (this)
            {
                using var response = await Backend.httpClient.SendAsync(Message);
                if (throwIfUnsuccessful)
                    Backend.ThrowExceptionIfUnsuccessful(response);
            }
        }

        public async Task EnviarAsync(Action<BackendResponse> action, bool throwIfUnsuccessful = true)
        {
            using (this)
            {
                using var response = await Backend.httpClient.SendAsync(Message);
                if (throwIfUnsuccessful)
                    Backend.ThrowExceptionIfUnsuccessful(response);
                // The wrapped response is disposed when this method ends, so the callback must
                // finish with it before returning.
                action(new BackendResponse(response));
            }
        }

        public async Task EnviarAsync(Func<BackendResponse, Task> func, bool throwIfUnsuccessful = true)
        {
            using (this)
            {
                using var response = await Backend.httpClient.SendAsync(Message);
                if (throwIfUnsuccessful)
                    Backend.ThrowExceptionIfUnsuccessful(response);
                await func(new BackendResponse(response));
            }
        }

        public BackendResponse ObterResponse()
            => Task.Run(async () => await ObterResponseAsync()).GetAwaiter().GetResult();

        /// <summary>
        /// Unlike EnviarAsync, this does not check or dispose the response; the caller owns the
        /// returned BackendResponse, and TratarResponse disposes it. The request itself is still
        /// disposed once the send completes.
        /// </summary>
        public async Task<BackendResponse> ObterResponseAsync()
        {
            using (this)
            {
                return new BackendResponse(await Backend.httpClient.SendAsync(Message));
            }
        }
    }

    /// <summary>
    /// Owns an HttpResponseMessage; each TratarResponse overload disposes it at the end, so only
    /// one of them can be called per response.
    /// </summary>
    public class BackendResponse : IDisposable
    {
        public HttpResponseMessage Message { get; private set; }

        private bool _disposedValue;

        public BackendResponse(HttpResponseMessage message)
        {
            Message = message ?? throw new ArgumentNullException(nameof(message));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    Message?.Dispose();
                }
                _disposedValue = true;
                Message = null!;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Passing throwIfUnsuccessful as false skips the status check, so the callback can read
        /// error responses itself.
        /// </summary>
        public void TratarResponse(Action<HttpResponseMessage> action, bool throwIfUnsuccessful = true)
        {
            using (this)
            {
                if (throwIfUnsuccessful)
                    Backend.ThrowExceptionIfUnsuccessful(Message);
                action(Message);
            }
        }

        public T TratarResponse<T>(Func<HttpResponseMessage, T> func, bool throwIfUnsuccessful = true)
        {
            using (this)
            {
                if (throwIfUnsuccessful)
                    Backend.ThrowExceptionIfUnsuccessful(Message);
                return func(Message);
            }
        }

        public async Task TratarResponseAsync(Func<HttpResponseMessage, Task> func, bool throwIfUnsuccessful = true)
        {
            using (this)
            {
                if (throwIfUnsuccessful)
                    Backend.ThrowExceptionIfUnsuccessful(Message);
                await func(Message);
            }
        }

        public async Task<T> TratarResponseAsync<T>(Func<HttpResponseMessage, Task<T>> func, bool throwIfUnsuccessful = true)
        {
            using (this)
            {
                if (throwIfUnsuccessful)
                    Backend.ThrowExceptionIfUnsuccessful(Message);
                var result = await func(Message);
                return result;
            }
        }
    }
}
