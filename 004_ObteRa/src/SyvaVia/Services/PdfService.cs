/*
 * Compresses one PDF through a remote service over six dependent HTTP steps: get a
 * client-credentials token, request a signed upload slot for the file name, post the bytes to that
 * slot, get a new token if the current one has expired, request compression of the uploaded key,
 * then wait and download the result. ComprimirArquivoAsync chains the steps with &&, so each step
 * runs only when every earlier one returned true. Data moves forward through the ArquivoPdf
 * (UploadPath, then DownloadData) and through the _auth field. The steps that send requests catch
 * their own exceptions and write the reason into MensagemErro; on success Conteudo is replaced
 * with the compressed bytes.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Text;

namespace SyvaVia.Services
{
    public class PdfService
    {
        /// <summary>
        /// Serializes the request bodies with camelCase property names, for example Bucket as
        /// "bucket"; properties marked JsonProperty keep their explicit names, such as
        /// "upload_path".
        /// </summary>
        private static readonly JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() };
        /// <summary>
        /// One client is shared by every instance and call; its 30-minute timeout applies to each
        /// request on its own, and the Task.Delay waits between download attempts are not counted
        /// against it.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromMinutes(30) };
        /// <summary>
        /// Set by ObterTokenAsync and read by the steps that send a Bearer token; it is per
        /// instance, so calls on the same instance share it and each new token replaces it.
        /// </summary>
        private AuthData _auth;
        private readonly Uri _authUri;
        private readonly Uri _signFilesUri;
        private readonly Uri _compressFileUri;

        public delegate void LogarHandler(string mensagem);
        /// <summary>
        /// Receives progress messages; every call uses ?.Invoke, so with no subscriber nothing is
        /// logged.
        /// </summary>
        public event LogarHandler Logar;

        /// <summary>
        /// Must be non-empty or ComprimirArquivoAsync throws before any request; UploadPath and
        /// DownloadPath are sent to the service as they stand.
        /// </summary>
        public string Bucket { get; set; }
        public string DownloadPath { get; set; }
        public string UploadPath { get; set; }

        public PdfService(Uri authUri, Uri signFilesUri, Uri compressFileUri)
        {
            _authUri = authUri;
            _signFilesUri = signFilesUri;
            _compressFileUri = compressFileUri;

            // Adds TLS 1.2 to the process-wide enabled protocols with a bitwise OR, without
            // turning off any protocol already enabled; repeating it on every construction changes
            // nothing after the first time.
            System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls12;
        }

        public void ComprimirArquivo(ArquivoPdf arquivo)
        {
            // Blocking wrapper: running the async method on the thread pool lets its awaits
            // continue without needing the caller's synchronization context, and GetResult
            // rethrows the original exception, such as the Bucket check below, rather than an
            // AggregateException.
            Task.Run(() => ComprimirArquivoAsync(arquivo)).GetAwaiter().GetResult();
        }

        public async Task ComprimirArquivoAsync(ArquivoPdf arquivo)
        {
            if (string.IsNullOrEmpty(Bucket))
                throw new Exception("Parâmetros não carregados ou serviço não configurado");

            // The order matters: the token must exist before the Bearer calls, EnviarListaAsync
            // fills arquivo.UploadPath for the upload and compress steps, and the compress step
            // fills DownloadData for the download. Because && short-circuits, the first step that
            // returns false stops the chain and its MensagemErro is the one kept.
            arquivo.Sucesso = await ObterTokenAsync(arquivo)
                && await EnviarListaAsync(arquivo)
                && await TentarEnviarArquivoAsync(arquivo)
                && await ValidarExpiracaoTokenAsync(arquivo)
                && await TentarComprimirArquivoAsync(arquivo)
                && await TentarBaixarArquivoAsync(arquivo);
        }

        #region Métodos privados

        /// <summary>
        /// Asks the service for a signed upload slot for the single file name and keeps the first
        /// slot returned.
        /// </summary>
        private async Task<bool> EnviarListaAsync(ArquivoPdf arquivo)
        {
            try
            {
                Logar?.Invoke("Enviando lista de arquivos da compressão de PDF");
                
                var body = new SignFilesRequest
                {
                    Bucket = Bucket,
                    Endpoint = string.Empty,
                    Files = new string[] { arquivo.NomeArquivo },
                    UploadPath = UploadPath
                };

                var json = JsonConvert.SerializeObject(body, _jsonSerializerSettings);

                using (var request = new HttpRequestMessage())
                {
                    using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                    {
                        request.Content = content;
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _auth.AccessToken);
                        request.Method = HttpMethod.Post;
                        request.RequestUri = _signFilesUri;

                        using (var response = await _httpClient.SendAsync(request))
                        {
                            if (response.IsSuccessStatusCode)
                            {
                                var responseStr = await response.Content.ReadAsStringAsync();

                                var resp = JsonConvert.DeserializeObject<SignFilesResponse>(responseStr, _jsonSerializerSettings);

                                // First() throws InvalidOperationException when the response lists
                                // no slot; the catch below turns that into MensagemErro and a
                                // false result.
                                arquivo.UploadPath = resp.UploadPaths.First();

                                return true;
                            }
                            else
                            {
                                // The status code and reason phrase are kept, for example
                                // "[Unauthorized] Unauthorized"; the response body is not read.
                                arquivo.MensagemErro = $"[{response.StatusCode}] {response.ReasonPhrase}";
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                arquivo.MensagemErro = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Gets a new token and stores it in _auth together with a local expiry time; it runs first
        /// on every ComprimirArquivoAsync call and again from ValidarExpiracaoTokenAsync.
        /// </summary>
        private async Task<bool> ObterTokenAsync(ArquivoPdf arquivo)
        {
            try
            {
                Logar?.Invoke("Obtendo token da compressão de PDF");

                // credenciais pdf tools
                var user = "<CLIENT_ID>";
                var pass = "<CLIENT_SECRET>";
                // The id and secret are joined with a colon, encoded as ASCII and then Base64 for
                // the standard HTTP Basic scheme.
                byte[] credBase64 = System.Text.Encoding.ASCII.GetBytes($"{user}:{pass}");
                var parametrosPost = new Dictionary<string, string>() { { "grant_type", "client_credentials" } };

                using (var request = new HttpRequestMessage())
                {
                    using (var content = new FormUrlEncodedContent(parametrosPost))
                    {
                        request.Content = content;
                        request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(credBase64));
                        request.Method = HttpMethod.Post;
                        request.RequestUri = _authUri;

                        using (var response = await _httpClient.SendAsync(request))
                        {
                            if (response.IsSuccessStatusCode)
                            {
                                var responseStr = await response.Content.ReadAsStringAsync();

                                // AuthData is read with the default settings, so only the
                                // JsonProperty names expires_in and access_token are mapped; a
                                // null result makes the next line throw, and the catch turns that
                                // into a false result.
                                _auth = JsonConvert.DeserializeObject<AuthData>(responseStr);
                                // Example: expires_in 3600 sets the expiry to now plus 3590
                                // seconds; a value of 10 or less gives a time that has already
                                // passed, so the next check fetches a new token.
                                _auth.DataExpiracao = DateTime.Now.AddSeconds(_auth.ExpiresIn - 10); // margem segurança de 10 seg

                                return true;
                            }
                            else
                            {
                                arquivo.MensagemErro = $"[{response.StatusCode}] {response.ReasonPhrase}";
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                arquivo.MensagemErro = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Asks the service to compress the object uploaded under the signed key; with an empty
        /// webhook, the result is fetched by polling the returned download link.
        /// </summary>
        private async Task<bool> TentarComprimirArquivoAsync(ArquivoPdf arquivo)
        {
            try
            {
                Logar?.Invoke("Solicitando compressão do arquivo PDF");

                var body = new CompressFileRequest
                {
                    Bucket = Bucket,
                    DownloadPath = DownloadPath,
                    Endpoint = string.Empty,
                    FilePaths = new string[] { arquivo.UploadPath.Fields.Key },
                    Webhook = string.Empty
                };

                var json = JsonConvert.SerializeObject(body, _jsonSerializerSettings);

                using (var request = new HttpRequestMessage())
                {
                    using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                    {
                        request.Content = content;
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _auth.AccessToken);
                        request.Method = HttpMethod.Post;
                        request.RequestUri = _compressFileUri;

                        using (var response = await _httpClient.SendAsync(request))
                        {
                            if (response.IsSuccessStatusCode)
                            {
                                var responseStr = await response.Content.ReadAsStringAsync();
                                // The download link read here is what TentarBaixarArquivoAsync
                                // requests later.
                                arquivo.DownloadData = JsonConvert.DeserializeObject<FileDownloadData>(responseStr, _jsonSerializerSettings);
                                return true;
                            }
                            else
                            {
                                arquivo.MensagemErro = $"[{response.StatusCode}] {response.ReasonPhrase}";
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                arquivo.MensagemErro = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Posts the bytes straight to the signed URL as a multipart form; no Bearer header is
        /// sent, because the policy and signature fields authorize the upload.
        /// </summary>
        private async Task<bool> TentarEnviarArquivoAsync(ArquivoPdf arquivo)
        {
            try
            {
                Logar?.Invoke("Enviando arquivo da compressão de PDF");

                using (var request = new HttpRequestMessage())
                {
                    using (var formData = new MultipartFormDataContent())
                    {
                        formData.Add(new StringContent(arquivo.UploadPath.Fields.Key), "key");
                        formData.Add(new StringContent(arquivo.UploadPath.Fields.AWSAccessKeyId), "AWSAccessKeyId");
                        formData.Add(new StringContent(arquivo.UploadPath.Fields.AWSSecurityToken), "x-amz-security-token");
                        formData.Add(new StringContent(arquivo.UploadPath.Fields.Policy), "policy");
                        formData.Add(new StringContent(arquivo.UploadPath.Fields.Signature), "signature");

                        // The file part is added after all the form fields, since S3-style POST
                        // uploads expect the file as the last part.
                        formData.Add(new ByteArrayContent(arquivo.Conteudo), "file");

                        request.Content = formData;
                        request.Method = HttpMethod.Post;
                        request.RequestUri = new Uri(arquivo.UploadPath.Url);

                        using (var response = await _httpClient.SendAsync(request))
                        {
                            if (response.IsSuccessStatusCode)
                            {
                                return true;
                            }
                            else
                            {
                                arquivo.MensagemErro = $"[{response.StatusCode}] {response.ReasonPhrase}";
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                arquivo.MensagemErro = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Polls the download link up to six times (tentativas runs from 1 to 6 because the check
        /// is &lt;= 5), waiting before each attempt. An unsuccessful status just leads to the next
        /// attempt, while an exception ends the method at once through the catch.
        /// </summary>
        private async Task<bool> TentarBaixarArquivoAsync(ArquivoPdf arquivo)
        {
            try
            {
                int tentativas = 0;

                // Integer division by 104857600 (100 × 1024 × 1024) clamped to 1 through 5: a 30
                // MB file gives 0 and so 1 minute, 250 MB gives 2, and 1 GB gives 10 and so 5. The
                // longest total wait is therefore 6 × 5 = 30 minutes.
                var minutosEspera = Math.Min(Math.Max(arquivo.Conteudo.Length / 104857600, 1), 5);
                var tempoEspera = minutosEspera * 60 * 1000; // (1 minuto para cada 100 MB, máximo de 5)

                do
                {
                    tentativas++;
                    Logar?.Invoke($"Esperando para baixar o arquivo PDF comprimido, tentativa {tentativas} ({minutosEspera} min)");
                    // The wait comes before each try, because the compressed file is not ready
                    // right after the request. Task.Delay waits without blocking the thread that
                    // is running this call.
                    await Task.Delay(tempoEspera);
                    Logar?.Invoke("Tentando baixar o arquivo PDF comprimido");

                    using (var request = new HttpRequestMessage())
                    {
                        request.Method = HttpMethod.Get;
                        request.RequestUri = new Uri(arquivo.DownloadData.DownloadLink);

                        using (var response = await _httpClient.SendAsync(request))
                        {
                            if (response.IsSuccessStatusCode)
                            {
                                // The original bytes are replaced only here; after any failure
                                // Conteudo still holds what the caller passed in.
                                arquivo.Conteudo = await response.Content.ReadAsByteArrayAsync();
                                Logar?.Invoke($"Arquivo PDF comprimido baixado com sucesso");

                                return true;
                            }
                        }
                    }
                }
                while (tentativas <= 5);

                // Reached after six unsuccessful responses; MensagemErro gets a fixed text instead
                // of the last status.
                Logar?.Invoke($"Não foi possível baixar o arquivo PDF comprimido");
                arquivo.MensagemErro = "Não foi possível baixar o arquivo";

                return false;
            }
            catch (Exception ex)
            {
                arquivo.MensagemErro = ex.Message;
                return false;
            }
        }

        private async Task<bool> ValidarExpiracaoTokenAsync(ArquivoPdf arquivoPdf)
        {
            // A token that is still valid short-circuits the || with no request; only an expired
            // one costs a new ObterTokenAsync call, which matters after a long upload.
            return _auth.DataExpiracao >= DateTime.Now || await ObterTokenAsync(arquivoPdf);
        }

        #endregion

        #region Classes de requisição

        private class AuthData
        {
            [JsonProperty("expires_in")]
            public int ExpiresIn { get; set; }
            [JsonProperty("access_token")]
            public string AccessToken { get; set; }

            /// <summary>
            /// Computed locally and not read from JSON; it stays at its default until
            /// ObterTokenAsync sets it.
            /// </summary>
            public DateTime DataExpiracao { get; set; }
        }

        /// <summary>
        /// Request body for the slot request; it serializes as endpoint, bucket, upload_path and
        /// files.
        /// </summary>
        private class SignFilesRequest
        {
            public string Endpoint { get; set; }
            public string Bucket { get; set; }
            [JsonProperty("upload_path")]
            public string UploadPath { get; set; }
            public IEnumerable<string> Files { get; set; }
        }

        /// <summary>
        /// Request body for the compression request; it serializes as endpoint, bucket,
        /// download_path, filepaths and webhook.
        /// </summary>
        private class CompressFileRequest
        {
            public string Endpoint { get; set; }
            public string Bucket { get; set; }
            [JsonProperty("download_path")]
            public string DownloadPath { get; set; }
            [JsonProperty("filepaths")]
            public IEnumerable<string> FilePaths { get; set; }
            public string Webhook { get; set; }
        }
        #endregion

        #region Classes de resposta
        internal class FileDownloadData
        {
            [JsonProperty("download_path")]
            public string DownloadPath { get; set; }

            [JsonProperty("download_link")]
            public string DownloadLink { get; set; }
        }

        /// <summary>
        /// Only the first entry of UploadPaths is used, because a single file name is sent.
        /// </summary>
        private class SignFilesResponse
        {
            public IEnumerable<UploadPathData> UploadPaths { get; set; }
        }

        #endregion

        internal class UploadPathData
        {
            public string Url { get; set; }
            public FileFieldsData Fields { get; set; }
        }

        /// <summary>
        /// Fields of the signed upload slot; TentarEnviarArquivoAsync sends them back unchanged as
        /// form fields, and Key also names the file in the compression request.
        /// </summary>
        internal class FileFieldsData
        {
            public string AWSAccessKeyId { get; set; }
            [JsonProperty("x-amz-security-token")]
            public string AWSSecurityToken { get; set; }
            public string Key { get; set; }
            public string Policy { get; set; }
            public string Signature { get; set; }
        }

        /// <summary>
        /// The caller sets Conteudo and NomeArquivo; ComprimirArquivoAsync sets Sucesso on every
        /// run, but MensagemErro is written only on failure, so a reused object keeps any earlier
        /// message after a successful run.
        /// </summary>
        public class ArquivoPdf
        {
            public bool Sucesso { get; set; }
            public string MensagemErro { get; set; }
            public byte[] Conteudo { get; set; }
            public string NomeArquivo { get; set; }

            /// <summary>
            /// Filled by the steps themselves and hidden from callers outside the assembly; each
            /// one is valid only after the step that sets it has succeeded.
            /// </summary>
            internal UploadPathData UploadPath { get; set; }
            internal FileDownloadData DownloadData { get; set; }
        }
    }
}
