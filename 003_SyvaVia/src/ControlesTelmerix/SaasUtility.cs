/*
 * Resolves a cloud client's database access and keeps the selected license code in the
 * TELMERIX_SESSIONID cookie. AddCliente and ValidaTokenNuvem pass a client identifier or GUID,
 * plus the service host, to GoLicencaColecao.Add. GetAcessoCliente posts to the service's
 * cliente/connectioninfo endpoint, checks the reply against the local environment code and builds
 * a connection string. Once every check has passed, it calls SetarLicencaNuvem, which writes the
 * encrypted license into both cookie collections so LicencaSelecionada can read it back in the
 * same request or in later ones. MenusNaoPermitidos lists the menu pages hidden from the current
 * membership user.
 */
namespace ControlesTelmerix
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading.Tasks;
    using System.Web;
    using System.Web.Security;
    using Newtonsoft.Json;

    /// <summary>
    /// Classe para controlar as informações e processos do saas
    /// </summary>
    public static class SaasUtility
    {
        /// <summary>
        /// Propriedade para pegar menus que não são permitidos no sistema SAAS
        /// </summary>
        public static ConcurrentDictionary<int, MenuNaoPermitido> MenusNaoPermitidos
        {
            get
            {
                // The dictionary is rebuilt on every read, so callers get a fresh copy that
                // reflects whoever is logged in at that moment; changes made to it are not kept.
                return GetMenusNaoPermitidos();
            }
        }

        /// <summary>
        /// Método para pegar os dados de acesso a base de dados
        /// </summary>
        /// <param name="identifClient">Identificador do cliente</param>
        /// <param name="usuario">Usuário telmerix que está fazendo a consulta</param>
        /// <returns>Retorna as informações de acesso a base de dados do cliente</returns>
        public static AcessoCliente AddCliente(string identifClient, string usuario = null)
        {
            try
            {
                Uri uri = null;
                // A blank or whitespace host leaves uri null, and that null is passed on unchanged
                // rather than causing an error here.
                var webapi = BaseUtility.GetHostWebApiSAAS();

                if (!string.IsNullOrWhiteSpace(webapi))
                {
                    uri = new Uri(webapi);
                }

                return GoLicencaColecao.Add(identifClient, uri, usuario);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Método para pegar os dados de acesso a base de dados
        /// </summary>
        /// <param name="guid">Guid do cliente</param>
        /// <param name="hostWebApi">Host do servidor do Saas</param>
        /// <returns>Retorna as informações de acesso a base de dados do cliente</returns>
        public static AcessoCliente ValidaTokenNuvem(Guid guid, Uri hostWebApi)
        {
            try
            {
                // The host is passed through as given; unlike AddCliente, nothing here reads the
                // configured host.
                return GoLicencaColecao.Add(guid, hostWebApi);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Método para retornar a licença do cliente que foi selecionada
        /// </summary>
        /// <returns>Retorna o código da licença selecionada</returns>
        public static int LicencaSelecionada()
        {
            try
            {
                // Outside the cloud mode there is no license cookie to consult, so 0 stands for
                // "no license selected", as it does in every other early return below.
                if (!BaseUtility.AplicacaoNuvem())
                {
                    return 0;
                }

                // Without a current HTTP context, for example on a background thread, there are no
                // cookies to read.
                if (HttpContext.Current == null)
                {
                    return 0;
                }

                HttpCookie httpCookie = HttpContext.Current.Request.Cookies["TELMERIX_SESSIONID"];

                // A value of "0" or an empty request cookie falls back to the response cookie,
                // which is where SetarLicencaNuvem writes a license chosen earlier in this same
                // request.
                if (httpCookie == null || string.IsNullOrEmpty(httpCookie.Value) || httpCookie.Value == "0")
                {
                    httpCookie = HttpContext.Current.Response.Cookies["TELMERIX_SESSIONID"];
                }

                if (httpCookie == null || string.IsNullOrEmpty(httpCookie.Value))
                {
                    return 0;
                }

                // The cookie holds Base64 text of the encrypted license code, the reverse of
                // SetarLicencaNuvem. A value that is not valid Base64 or does not decrypt to an
                // integer makes Convert throw, and that exception reaches the caller.
                var valor = Cryptography.Decrypt(Convert.FromBase64String(httpCookie.Value));
                return Convert.ToInt32(valor);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Método para setar a licença nuvem
        /// </summary>
        /// <param name="codigoLicenca">Código da licença</param>
        public static void SetarLicencaNuvem(string codigoLicenca)
        {
            try
            {
                // This needs HttpContext.Current to be non-null; unlike LicencaSelecionada, this
                // method does not check it first.
                HttpCookie httpCookie = HttpContext.Current.Response.Cookies["TELMERIX_SESSIONID"];

                if (httpCookie == null)
                {
                    httpCookie = new HttpCookie("TELMERIX_SESSIONID");
                }

                // HttpOnly keeps the cookie away from page scripts, and the eight-hour expiry is
                // counted from the server's local time.
                httpCookie.HttpOnly = true;
                httpCookie.Value = Convert.ToBase64String(Cryptography.Encrypt(codigoLicenca));
                httpCookie.Expires = DateTime.Now.AddHours(8);
                // Removing before adding leaves exactly one TELMERIX_SESSIONID entry in the
                // response, with no stale copy next to the new one.
                HttpContext.Current.Response.Cookies.Remove("TELMERIX_SESSIONID");
                HttpContext.Current.Response.Cookies.Add(httpCookie);
                // Writing the same cookie into the request collection lets LicencaSelecionada,
                // called later in this request, read the new license straight away instead of the
                // value the browser sent.
                HttpContext.Current.Request.Cookies.Remove("TELMERIX_SESSIONID");
                HttpContext.Current.Request.Cookies.Add(httpCookie);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Pega os dados de acesso do cliente
        /// </summary>
        /// <param name="guid">Guid do cliente</param>
        /// <param name="hostWebApi">Host da webapi do acesso nuvem</param>
        /// <param name="identifCliente">Identificador do cliente</param>
        /// <returns>Retorna as informações de acesso do cliente requerido</returns>
        public static AcessoCliente GetAcessoCliente(Guid? guid, Uri hostWebApi, string identifCliente = null)
        {
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    // The GUID is formatted with "N", which gives 32 hex digits with no hyphens; a
                    // null GUID or identifier becomes an empty value in the form body.
                    using (HttpContent content = new StringContent($"guid={guid:N}&identifCliente={identifCliente}", System.Text.Encoding.UTF8, "application/x-www-form-urlencoded"))
                    {
                        using (HttpRequestMessage httpRequest = new HttpRequestMessage())
                        {
                            httpRequest.Method = HttpMethod.Post;
                            httpRequest.Headers.Authorization = new AuthenticationHeaderValue("GOSOFTINFORMATICA");
                            httpRequest.RequestUri = new Uri($"{hostWebApi}/cliente/connectioninfo".Replace("//", "/").Replace(":/", "://"));
                            httpRequest.Content = content;

                            // Captured by both lambdas below, so an exception raised inside a task
                            // can be rethrown on the calling thread after the task ends.
                            Exception innerEx = null;

                            var result = new HttpResponseMessage(System.Net.HttpStatusCode.Created);
                            // The task is never scheduled; RunSynchronously runs it on the current
                            // thread, so the blocking .Result inside runs here too.
                            Task<HttpResponseMessage> task = new Task<HttpResponseMessage>(() =>
                            {
                                var res = new HttpResponseMessage(System.Net.HttpStatusCode.Created);
                                try
                                {
                                    res = httpClient.SendAsync(httpRequest).Result;
                                }
                                catch (System.Threading.Tasks.TaskCanceledException ex)
                                {
                                    // A cancellation whose token was requested is swallowed, and
                                    // res keeps its placeholder status of Created; any other
                                    // cancellation, such as a timeout, is treated like a failure.
                                    if (!ex.CancellationToken.IsCancellationRequested)
                                    {
                                        innerEx = ex;
                                        res = new HttpResponseMessage(System.Net.HttpStatusCode.InternalServerError);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    innerEx = ex;
                                    // Any send failure is turned into a synthetic 500 so that the
                                    // status check after the task sends it to the error branch.
                                    res = new HttpResponseMessage(System.Net.HttpStatusCode.InternalServerError);
                                }

                                return res;
                            });

                            task.RunSynchronously();
                            result = task.Result;

                            // Only 500 and 400 are treated as errors here; other non-success codes
                            // such as 404 skip the parsing below and the method ends by returning
                            // null.
                            if (result.StatusCode == System.Net.HttpStatusCode.InternalServerError || result.StatusCode == System.Net.HttpStatusCode.BadRequest)
                            {
                                if (innerEx != null)
                                {
                                    // Rethrowing the captured exception shows the caller the real
                                    // transport error instead of the generic message.
                                    throw innerEx;
                                }

                                throw new Exception("Não foi possível completar sua requisição de acesso");
                            }
                            else
                            {
                                // Cleared so that only an error from reading the body can trigger
                                // the throw after the second task.
                                innerEx = null;

                                string stringResult = string.Empty;
                                Task<string> strTask = new Task<string>(() =>
                                {
                                    string res = string.Empty;
                                    try
                                    {
                                        if (result.Content != null)
                                        {
                                            // A missing content object leaves the body as an empty
                                            // string instead of raising an error.
                                            res = result.Content.ReadAsStringAsync().Result;
                                        }
                                    }
                                    catch (System.Threading.Tasks.TaskCanceledException ex)
                                    {
                                        if (!ex.CancellationToken.IsCancellationRequested)
                                        {
                                            Exception ex1 = new Exception("Não foi possível obter suas informações de acesso", ex);
                                            innerEx = ex1;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Exception ex1 = new Exception("Não foi possível obter suas informações de acesso", ex);
                                        innerEx = ex1;
                                    }

                                    return res;
                                });

                                strTask.RunSynchronously();
                                stringResult = strTask.Result;

                                if (innerEx != null)
                                {
                                    throw innerEx;
                                }

                                // The body is parsed only for 2xx replies; a non-error,
                                // non-success code falls through to the null return at the end.
                                if (result.IsSuccessStatusCode)
                                {
                                    dynamic jsonDe = JsonConvert.DeserializeObject(stringResult);
                                    // A code of 0 means the service found no client, and that case
                                    // is handled by the else branch below.
                                    int codigoCliente = (int)jsonDe.code;
                                    if (codigoCliente != 0)
                                    {
                                        string databaseAddress = (string)jsonDe.databaseaddress;
                                        string databaseName = (string)jsonDe.databasename;
                                        string databaseUser = (string)jsonDe.databaseuser;
                                        string databasePassword = null;

                                        // The password arrives encrypted and is decrypted only
                                        // when present; if it is absent it stays null and is
                                        // rejected two checks later.
                                        if ((string)jsonDe.databasepassword != null)
                                        {
                                            databasePassword = Cryptography.Decrypt((string)jsonDe.databasepassword);
                                        }

                                        // Address and database name are required, while the user
                                        // name is not checked and may be empty in the string.
                                        if (string.IsNullOrEmpty(databaseAddress) || string.IsNullOrEmpty(databaseName))
                                        {
                                            throw new KeyNotFoundException("Não foi encontrado o servidor da base de dados do cliente");
                                        }

                                        if (string.IsNullOrEmpty(databasePassword))
                                        {
                                            throw new KeyNotFoundException("Não foi encontrada a senha de acesso a base de dados do cliente");
                                        }

                                        // With address "srv", name "db", user "u" and password
                                        // "p", this gives "Data Source=srv;Initial
                                        // Catalog=db;Persist Security Info=True;User
                                        // ID=u;Password=p".
                                        string stringConx = "Data Source=" + databaseAddress +
                                            ";Initial Catalog=" + databaseName + ";Persist Security Info=True;" +
                                            "User ID=" + databaseUser + ";Password=" + databasePassword;

                                        int codigoLicenca = (int)jsonDe.codelicense;
                                        string nomeCliente = Convert.ToString(jsonDe.name);
                                        int codigoAmbiente = (int)jsonDe.codigoambiente;
                                        int codigoAmbienteLocal;
                                        // The service's environment code must equal the
                                        // CodigoAmbiente app setting. For example, setting "3"
                                        // with a reply of 4 throws, and a missing or non-numeric
                                        // setting throws as well.
                                        if (int.TryParse(ConfigurationManager.AppSettings["CodigoAmbiente"], out codigoAmbienteLocal))
                                        {

                                            if (codigoAmbiente != codigoAmbienteLocal)
                                            {
                                                throw new Exception("Foi feita uma tentativa de acessar um ambiente não permitido.");
                                            }
                                        }
                                        else
                                        {
                                            throw new Exception("O ambiente não está configurado.");
                                        }
                                        // The license cookie is written only after every check has
                                        // passed, so a rejected reply never changes the selected
                                        // license; this also needs a current HTTP context.
                                        SetarLicencaNuvem(codigoLicenca.ToString());
                                        string jsonAcesso = (string)jsonDe.jsonaccess;
                                        string jsonKey = (string)jsonDe.jsonkey;

                                        // The client's name fills both IdentifCliente and Nome,
                                        // and the numeric client code fills both Cliente and
                                        // CodigoCliente.
                                        return new AcessoCliente
                                        {
                                            Codigo = codigoLicenca,
                                            IdentifCliente = nomeCliente,
                                            Cliente = codigoCliente,
                                            Nome = nomeCliente,
                                            StringConexao = stringConx,
                                            CodigoCliente = codigoCliente,
                                            JsonAcesso = jsonAcesso,
                                            JsonKey = jsonKey
                                        };
                                    }
                                    else
                                    {
                                        throw new KeyNotFoundException("Não foram encontradas as informações do cliente");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception erro)
            {
                throw erro;
            }

            // Reached only when the reply is neither an error handled above nor a 2xx status.
            return null;
        }

        private static ConcurrentDictionary<int, MenuNaoPermitido> GetMenusNaoPermitidos()
        {
            // Starts empty, so the unrestricted user below gets an empty dictionary rather than
            // null.
            ConcurrentDictionary<int, MenuNaoPermitido> menus = new ConcurrentDictionary<int, MenuNaoPermitido>();

            // Every user except "telmerix_admin" gets the full list of hidden pages, and that user
            // gets an empty dictionary. Keys are menu codes, and every entry belongs to Sistema
            // 50.
            if (Membership.GetUser().UserName != "telmerix_admin")
            {
                menus[19] = new MenuNaoPermitido() { Sistema = 50, NomePagina = "Definições de envio de e-mail" };
                menus[20] = new MenuNaoPermitido() { Sistema = 50, NomePagina = "Parâmetros - Controle de Documentos" };
                menus[51] = new MenuNaoPermitido() { Sistema = 50, NomePagina = "Controle de Armazenamento" };
                menus[707] = new MenuNaoPermitido() { Sistema = 50, NomePagina = "Contas de E-mail" };
                menus[718] = new MenuNaoPermitido() { Sistema = 50, NomePagina = "Parâmetros Geral" };
                menus[750] = new MenuNaoPermitido() { Sistema = 50, NomePagina = "Servidores do Gerenciador" };
            }

            // Callers look entries up by menu code; a code not present is allowed. Reading the
            // user name needs an authenticated user, because Membership.GetUser() is used without
            // a null check.
            return menus;
        }

        /// <summary>
        /// Classe para guardar as informações de menus que não são permitidos no sistema saas
        /// </summary>
        public class MenuNaoPermitido
        {
            /// <summary>
            /// Sistema que o menu não é permitido
            /// </summary>
            public int Sistema { get; set; }

            /// <summary>
            /// Nome da página do menu
            /// </summary>
            public string NomePagina { get; set; }
        }
    }
}
