using GarviRix.eNotas.DTO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace GarviRix.eNotas
{
    /// <summary>
    /// Client for the eNotas Gateway REST API. Each blocking method runs its async counterpart on
    /// the thread pool, and every non-2xx response surfaces through ThrowIfUnsuccessfulAsync.
    /// </summary>
    public class ENotasService
    {
        private const string JsonContentType   = "application/json";
        /// <summary>
        /// One HttpClient is shared by all instances, so per-instance data such as the api key goes
        /// on each request message, never on DefaultRequestHeaders.
        /// </summary>
        private static readonly HttpClient     _httpClient;
        private static readonly JsonSerializerSettings _jsonSerializerSettings;
        private readonly string _apiKey;
        private readonly string _baseUri;

        static ENotasService()
        {
            _httpClient = new HttpClient();
            // camelCase naming matches the API field names, e.g. RazaoSocial is written as
            // razaoSocial. Null values are left out. These settings apply only to ToJson;
            // responses are read with Json.NET defaults.
            _jsonSerializerSettings = new JsonSerializerSettings()
            {
                ContractResolver = new DefaultContractResolver()
                {
                    NamingStrategy = new CamelCaseNamingStrategy(),
                },
                NullValueHandling = NullValueHandling.Ignore,
            };

            // Configuramos o headers do HttpClient
            _httpClient.DefaultRequestHeaders.Clear();
            // Only Accept is set globally. Because the client is static, any header added here is
            // sent by every instance.
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(JsonContentType));
        }

        /// <summary>
        /// Construtor do serviço.
        /// </summary>
        /// <param name="baseUri">O endereço do serviço da eNotas Gateway.</param>
        /// <param name="apiKey">A sua chave da api (Recuperado no Portal).</param>
        public ENotasService(string baseUri, string apiKey)
        {
            // A trailing slash is removed so that joining "/empresas" does not produce a double
            // slash.
            _baseUri = TratarBaseUri(baseUri);
            // The key is sent after "Basic" exactly as given. No encoding is done here.
            _apiKey = apiKey;
        }

        /// <summary>
        /// Método para cadastrar a empresa, deve ser utilizado o Id da empresa para qualquer consulta ou atualização futuras.
        /// </summary>
        /// <param name="jsonEmpresaDTO">Json de representação da Empresa.</param>
        /// <returns>O id da empresa criada.</returns>
        public string CadastrarEmpresa(string jsonEmpresaDTO)
        {
            // Task.Run moves the async call off the caller's synchronization context, so blocking
            // on it cannot deadlock on a single-threaded context. GetAwaiter().GetResult()
            // rethrows the original exception rather than an AggregateException.
            return Task.Run(() => CadastrarEmpresaAsync(jsonEmpresaDTO)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Método para cadastrar a empresa, deve ser utilizado o Id da empresa para qualquer consulta ou atualização futuras.
        /// </summary>
        /// <param name="empresaDTO">Classe de representação da empresa.</param>
        /// <returns>O id da empresa criada.</returns>
        public string CadastrarEmpresa(EmpresaDTO empresaDTO)
        {
            return Task.Run(() => CadastrarEmpresaAsync(empresaDTO)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Método assíncrono para cadastrar a empresa, deve ser utilizado o Id da empresa para qualquer consulta ou atualização futuras.
        /// </summary>
        /// <param name="jsonEmpresaDTO">Json de representação da empresa.</param>
        /// <returns>O id da empresa criada.</returns>
        public async Task<string> CadastrarEmpresaAsync(string jsonEmpresaDTO)
        {
            using (var request = new HttpRequestMessage())
            {
                // The JSON text is sent as given, with no validation here.
                request.Content = new StringContent(jsonEmpresaDTO, Encoding.UTF8, JsonContentType);
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", _apiKey);
                request.Method = HttpMethod.Post;
                request.RequestUri = new Uri(_baseUri + "/empresas");

                using (var response = await _httpClient.SendAsync(request))
                {
                    // The status is checked before the body is parsed, so an error response
                    // becomes a GoException rather than a JSON parse failure.
                    await this.ThrowIfUnsuccessfulAsync(response);

                    var content = await response.Content.ReadAsStringAsync();
                    // Only empresaId is taken from the response. Any other fields are ignored.
                    var contentDynamic = JsonConvert.DeserializeAnonymousType(content, new
                    {
                        empresaId = string.Empty
                    });
                    return contentDynamic.empresaId;
                }
            }
        }

        /// <summary>
        /// Método assíncrono para cadastrar a empresa, deve ser utilizado o Id da empresa para qualquer consulta ou atualização futuras.
        /// </summary>
        /// <param name="empresaDTO">Classe de representação da empresa.</param>
        /// <returns>O id da empresa criada.</returns>
        public async Task<string> CadastrarEmpresaAsync(EmpresaDTO empresaDTO)
        {
            // Serialized with the API settings so that property names are camelCase.
            var jsonEmpresaDTO = ToJson(empresaDTO);
            return await CadastrarEmpresaAsync(jsonEmpresaDTO);
        }

        /// <summary>
        /// Obtém o representação a empresa recuperada a partir do Id de uma empresa.
        /// </summary>
        /// <param name="empresaId">O id da empresa a ser consultada. Observe que não é o Cnpj.</param>
        /// <returns>A empresa recuperada a partir do Id.</returns>
        public EmpresaDTO ConsultarEmpresa(string empresaId)
        {
            return Task.Run(() => ConsultarEmpresaAsync(empresaId)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Obtém o representação a empresa recuperada a partir do Id de uma empresa.
        /// </summary>
        /// <param name="empresaId">O id da empresa a ser consultada. Observe que não é o Cnpj.</param>
        /// <returns>A empresa recuperada a partir do Id.</returns>
        public async Task<EmpresaDTO> ConsultarEmpresaAsync(string empresaId)
        {
            using (var request = new HttpRequestMessage())
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", _apiKey);
                request.Method = HttpMethod.Get;
                // empresaId goes into the path unescaped, so it must not contain '/', '?' or '#'.
                request.RequestUri = new Uri(_baseUri + "/empresas/" + empresaId);

                using (var response = await _httpClient.SendAsync(request))
                {
                    await this.ThrowIfUnsuccessfulAsync(response);

                    var jsonEmpresaDTO = await response.Content.ReadAsStringAsync();
                    // Read with default settings. The camelCase names still bind, because Json.NET
                    // matches property names without regard to case.
                    EmpresaDTO empresaDTO = JsonConvert.DeserializeObject<EmpresaDTO>(jsonEmpresaDTO);

                    return empresaDTO;
                }
            }
        }

        /// <summary>
        /// Solicita a consulta de uma nota fiscal.É utilizado para consultar o status da nota a qualquer momento.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        /// <param name="nfeId">O id da nota fiscal.</param>
        /// <returns>A nota fiscal encontrada.</returns>
        public async Task<NFeDTO> ConsultarNotaFiscalAsync(string empresaId, string nfeId)
        {
            using (var request = new HttpRequestMessage())
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", _apiKey);
                request.Method = HttpMethod.Get;
                // Both ids go into the path unescaped.
                request.RequestUri = new Uri($"{_baseUri}/empresas/{empresaId}/nfes/{nfeId}");

                using (var response = await _httpClient.SendAsync(request))
                {
                    await this.ThrowIfUnsuccessfulAsync(response);

                    var jsonNfeDTO = await response.Content.ReadAsStringAsync();
                    NFeDTO nfeDTO = JsonConvert.DeserializeObject<NFeDTO>(jsonNfeDTO);

                    return nfeDTO;
                }
            }
        }

        /// <summary>
        /// Desabilita o cadastro de uma empresa. Esta operação é recomendada caso a empresa não emita 
        /// notas fiscais de serviço por determinado período.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        public void DesabilitarEmpresa(string empresaId)
        {
            // Blocks until the POST completes, and throws on a non-success status.
            Task.Run(() => DesabilitarEmpresaAsync(empresaId)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Desabilita assincronamente o cadastro de uma empresa. Esta operação é recomendada 
        /// caso a empresa não emita notas fiscais de serviço por determinado período.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        public async Task DesabilitarEmpresaAsync(string empresaId)
        {
            using (var request = new HttpRequestMessage())
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", _apiKey);
                request.Method = HttpMethod.Post;
                // The POST has no body. The operation is chosen by the path alone.
                request.RequestUri = new Uri($"{_baseUri}/empresas/{empresaId}/desabilitar");

                using (var response = await _httpClient.SendAsync(request))
                {
                    await this.ThrowIfUnsuccessfulAsync(response);
                } 
            }
        }

        /// <summary>
        /// Faz o download do PDF.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        /// <param name="nfeId">O id da NotaFiscal.</param>
        /// <returns>O PDF caso encontrado, caso contrário o retorno será nulo.</returns>
        public byte[] DownloadPdf(string empresaId, string nfeId)
        {
            // Blocks until the whole PDF is in memory.
            return Task.Run(() => DownloadPdfAsync(empresaId, nfeId)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Faz o download do PDF.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        /// <param name="nfeId">O id da NotaFiscal.</param>
        /// <returns>O PDF caso encontrado, caso contrário o retorno será nulo.</returns>
        public async Task<byte[]> DownloadPdfAsync(string empresaId, string nfeId)
        {
            using (var request = new HttpRequestMessage())
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", _apiKey);
                request.Method = HttpMethod.Get;
                request.RequestUri = new Uri($"{_baseUri}/empresas/{empresaId}/nfes/{nfeId}/pdf");

                using (var response = await _httpClient.SendAsync(request))
                {
                    // A not-found status makes this throw GoException, so no null is returned from
                    // this method.
                    await this.ThrowIfUnsuccessfulAsync(response);

                    return await response.Content.ReadAsByteArrayAsync();
                }
            }
        }

        /// <summary>
        /// Habilita o cadastro de uma empresa caso esteja desabilitada.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        public void HabilitarEmpresa(string empresaId)
        {
            Task.Run(() => HabilitarEmpresaAsync(empresaId)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Habilita o cadastro de uma empresa caso esteja desabilitada.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        public async Task HabilitarEmpresaAsync(string empresaId)
        {
            using (var request = new HttpRequestMessage())
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", _apiKey);
                request.Method = HttpMethod.Post;
                request.RequestUri = new Uri($"{_baseUri}/empresas/{empresaId}/habilitar");

                using (var response = await _httpClient.SendAsync(request))
                {
                    await this.ThrowIfUnsuccessfulAsync(response);
                }
            }
        }

        /// <summary>
        /// Faz a consulta de todas as empresas vinculadas a sua conta, realiza a busca a partir da parte do nome.
        /// A consulta é paginada e realizada assincronamente.
        /// </summary>
        /// <param name="searchTerm">Termo que se quer buscar na lista de empresas, esse termo pode conter caracteres para busca "parcial".</param>
        /// <returns>Retorna a lista de EmpresaDTO.</returns>
        public async Task<List<EmpresaDTO>> ListarEmpresasAsync(string pageNumber, string pageSize, string searchBy, string searchTerm, string sortBy, string sortDirection)
        {
            using (var request = new HttpRequestMessage())
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", _apiKey);
                request.Method = HttpMethod.Get;
                // Every value is escaped and null becomes empty, so all six keys are always sent.
                // For example, searchTerm "a b" is sent as "a%20b", and a null pageSize as
                // "pageSize=".
                request.RequestUri = new Uri(_baseUri + "/empresas?" + "pageNumber=" + Uri.EscapeDataString(pageNumber ?? string.Empty) + "&pageSize=" + Uri.EscapeDataString(pageSize ?? string.Empty) + "&searchBy=" + Uri.EscapeDataString(searchBy ?? string.Empty) + "&searchTerm=" + Uri.EscapeDataString(searchTerm ?? string.Empty) + "&sortBy=" + Uri.EscapeDataString(sortBy ?? string.Empty) + "&sortDirection=" + Uri.EscapeDataString(sortDirection ?? string.Empty));

                using (var response = await _httpClient.SendAsync(request))
                {
                    await this.ThrowIfUnsuccessfulAsync(response);

                    var jsonResponse = await response.Content.ReadAsStringAsync();
                    // Only the data array is read. Any paging fields in the response are ignored.
                    var jsonResponseAnonymous = JsonConvert.DeserializeAnonymousType(jsonResponse, new { data = new List<EmpresaDTO>() });
                    return jsonResponseAnonymous.data;
                }
            }
        }

        /// <summary>
        /// Adiciona a solicitação de cancelamento de uma NF. Você deverá consultar o status da nota para determinar 
        /// se ela foi efetivamente cancelada.O processo de cancelamento da nota é assíncrono e demora entre 1 e 3 minutos para ser concluído. 
        /// Você poderá se manter informado do status da nota fiscal utilizando o webhook de notas fiscais.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        /// <param name="nfeId">O id da nota fiscal.</param>
        public string SolicitarCancelamento(string empresaId, string nfeId)
        {
            // Returns the nfeId echoed by the service. Cancellation finishes later, so the note
            // status has to be queried to confirm it.
            return Task.Run(() => SolicitarCancelamentoAsync(empresaId, nfeId)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Adiciona a solicitação de cancelamento de uma NF. Você deverá consultar o status da nota para determinar 
        /// se ela foi efetivamente cancelada. O processo de cancelamento da nota é assíncrono e demora entre 1 e 3 minutos para ser concluído. 
        /// Você poderá se manter informado do status da nota fiscal utilizando o webhook de notas fiscais.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        /// <param name="nfeId">O id da nota fiscal.</param>
        public async Task<string> SolicitarCancelamentoAsync(string empresaId, string nfeId)
        {
            using (var request = new HttpRequestMessage())
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", _apiKey);
                // DELETE on the note resource requests cancellation. The result is only known from
                // a later status query.
                request.Method = HttpMethod.Delete;
                request.RequestUri = new Uri($"{_baseUri}/empresas/{empresaId}/nfes/{nfeId}");

                using (var response = await _httpClient.SendAsync(request))
                {
                    await this.ThrowIfUnsuccessfulAsync(response);

                    var content = await response.Content.ReadAsStringAsync();
                    var contentDynamic = JsonConvert.DeserializeAnonymousType(content, new
                    {
                        nfeId = string.Empty
                    });
                    return contentDynamic.nfeId;
                }
            }
        }

        /// <summary>
        /// Solicita a emissão de uma Nota fiscal de serviços para determinada prefeitura.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        /// <param name="jsonNfeDTO">Nota fiscal na sua representação Json.</param>
        /// <returns>O id da nota fiscal.</returns>
        public string SolicitarEmissao(string empresaId, string jsonNfeDTO)
        {
            return Task.Run(() => SolicitarEmissaoAsync(empresaId, jsonNfeDTO)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Solicita a emissão de uma Nota fiscal de serviços para determinada prefeitura.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        /// <param name="nfeDTO">Classe de representação da nota fiscal.</param>
        /// <returns>O id da nota fiscal.</returns>
        public string SolicitarEmissao(string empresaId, NFeDTO nfeDTO)
        {
            return Task.Run(() => SolicitarEmissaoAsync(empresaId, nfeDTO)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Solicita a emissão de uma Nota fiscal de serviços para determinada prefeitura.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        /// <param name="jsonNfeDTO">Nota fiscal na sua representação Json.</param>
        /// <returns>O id da nota fiscal.</returns>
        public async Task<string> SolicitarEmissaoAsync(string empresaId, string jsonNfeDTO)
        {
            using (var request = new HttpRequestMessage())
            {
                request.Content = new StringContent(jsonNfeDTO, Encoding.UTF8, JsonContentType);
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", _apiKey);
                request.Method = HttpMethod.Post;
                // empresaId goes into the path unescaped.
                request.RequestUri = new Uri(_baseUri + "/empresas/" + empresaId + "/nfes");

                using (var response = await _httpClient.SendAsync(request))
                {
                    await this.ThrowIfUnsuccessfulAsync(response);

                    var content = await response.Content.ReadAsStringAsync();
                    var contentDynamic = JsonConvert.DeserializeAnonymousType(content, new
                    {
                        nfeId = string.Empty
                    });
                    // Returns the id assigned to the note. Issue is processed later, so the status
                    // has to be queried.
                    return contentDynamic.nfeId;
                }
            }
        }

        /// <summary>
        /// Solicita a emissão de uma Nota fiscal de serviços para determinada prefeitura.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        /// <param name="nfeDTO">Classe de representação da nota fiscal.</param>
        /// <returns>O id da nota fiscal.</returns>
        public async Task<string> SolicitarEmissaoAsync(string empresaId, NFeDTO nfeDTO)
        {
            var jsonNfDTO = ToJson(nfeDTO);
            return await SolicitarEmissaoAsync(empresaId, jsonNfDTO);
        }

        /// <summary>
        /// Serializa objetos para json de acordo com as configurações da api.
        /// </summary>
        /// <param name="obj">Objeto a ser serializado.</param>
        /// <returns>Json serializado do objeto.</returns>
        public string ToJson(object obj)
        {
            // Every DTO is written with the same settings: camelCase names and null values
            // skipped.
            return JsonConvert.SerializeObject(obj, _jsonSerializerSettings);
        }

        /// <summary>
        /// Vincula o certificado digital do Cliente para poder emitir notas.        
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        /// <param name="arquivo">O PdxCertificado em bytes.</param>
        /// <param name="senha">A senha do certificado.</param>
        public void VincularCertificado(string empresaId, byte[] arquivo, string senha)
        {
            Task.Run(() => VincularCertificadoAsync(empresaId, arquivo, senha)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Vincula o certificado digital do Cliente para poder emitir notas.        
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        /// <param name="arquivo">O PdxCertificado em bytes.</param>
        /// <param name="senha">A senha do certificado.</param>
        public async Task VincularCertificadoAsync(string empresaId, byte[] arquivo, string senha)
        {
            // All contents are disposed when this block ends, which is after the response has been
            // checked.
            using (var request = new HttpRequestMessage())
            using (var byteArrayContent = new ByteArrayContent(arquivo))
            using (var stringContent = new StringContent(senha, Encoding.UTF8, JsonContentType))
            using (var multiPart = new MultipartFormDataContent())
            {
                // The name is random on every call. Only the .pfx extension carries meaning.
                var fileName = $"{Guid.NewGuid()}.pfx";

                byteArrayContent.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                {
                    FileName = fileName,
                    Name = "arquivo"
                };
                multiPart.Add(stringContent, "senha");
                // This overload sets the part's name and file name itself.
                multiPart.Add(byteArrayContent, "arquivo", fileName);

                request.Content = multiPart;
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", _apiKey);
                request.Method = HttpMethod.Post;
                request.RequestUri = new Uri(_baseUri + "/empresas/" + empresaId + "/certificadoDigital");

                using (var response = await _httpClient.SendAsync(request))
                {
                    await this.ThrowIfUnsuccessfulAsync(response);
                }
            }
        }

        /// <summary>
        /// Vincula o logotipo a determinada empresa.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        /// <param name="logotipo">O logotipo em bytes.</param>
        /// <param name="extensao">A extensão do arquivo.</param>
        public void VincularLogo(string empresaId, byte[] logotipo, string extensao)
        {
            Task.Run(() => VincularLogotipoAsync(empresaId, logotipo, extensao)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Vincula o logotipo a determinada empresa.
        /// </summary>
        /// <param name="empresaId">O id da empresa.</param>
        /// <param name="logotipo">O logotipo em bytes.</param>
        /// <param name="extensao">A extensão do arquivo.</param>
        public async Task VincularLogotipoAsync(string empresaId, byte[] logotipo, string extensao)
        {
            using (var request = new HttpRequestMessage())
            using (var byteArrayContent = new ByteArrayContent(logotipo))
            using (var multiPart = new MultipartFormDataContent())
            {
                // The file name carries the extension, e.g. id "abc" with extension "png" gives
                // "abc.png". An extension passed with a leading dot gives "abc..png".
                byteArrayContent.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                {
                    FileName = empresaId + "." + extensao,
                    Name = "logotipo"
                };
                // Added without a name argument, so the part's name comes only from the
                // disposition set above.
                multiPart.Add(byteArrayContent);

                request.Content = multiPart;
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", _apiKey);
                request.Method = HttpMethod.Post;
                request.RequestUri = new Uri(_baseUri + "/empresas/" + empresaId + "/logo");

                using (var response = await _httpClient.SendAsync(request))
                {
                    await this.ThrowIfUnsuccessfulAsync(response);
                }
            }
        }

        // Garante que a BaseUri seja formatada corretamente de acordo com a documentação.
        private string TratarBaseUri(string baseUri)
        {
            // Only one trailing slash is removed: "api//" becomes "api/". A null baseUri throws
            // NullReferenceException here.
            if (baseUri.EndsWith("/"))
            {
                return baseUri.Substring(0, baseUri.Length - 1);
            }
            return baseUri;
        }


        // Método que verifica se a resposta foi sucesso, caso contrário consulta os dados do erro e lança Exceção.
        private async Task ThrowIfUnsuccessfulAsync(HttpResponseMessage response)
        {
            // Any 2xx status returns without reading the body.
            if (response.IsSuccessStatusCode) return;

            // The body is read once, before the switch, so that every error case can use it.
            string contentString = await response.Content.ReadAsStringAsync();

            switch (response.StatusCode)
            {
                // These four statuses are parsed as a JSON array of ErrorDTO. Any other status
                // throws with only the reason phrase.
                case System.Net.HttpStatusCode.BadRequest:
                case System.Net.HttpStatusCode.Unauthorized:
                case System.Net.HttpStatusCode.Forbidden:
                case System.Net.HttpStatusCode.InternalServerError:
                    {
                        // A body that is not a JSON array makes Json.NET throw here instead of a
                        // GoException. An empty body gives null and falls through to the simple
                        // error.
                        ErrorDTO[] erros = JsonConvert.DeserializeObject<ErrorDTO[]>(contentString);
                        if (erros == null || erros.Length == 0)
                        {
                            // Caso não haja detalhamento retorna erro simples.
                            throw new GoException(response.ReasonPhrase);
                        }

                        StringBuilder mensagemErro = new StringBuilder();
                        // Writes one line per error, in the order the service returned them.
                        foreach (ErrorDTO erro in erros) mensagemErro.AppendLine(erro.Mensagem);

                        // Detailed errors use GoExceptionOperacional, a different type from the
                        // GoException thrown in the other cases.
                        throw new GoExceptionOperacional(mensagemErro.ToString());
                    }
                default:
                    throw new GoException(response.ReasonPhrase);
            }
        }
    }
}
