/*
 * Links a condominium's rules document to an object on an external HTTP API, and keeps the
 * returned id in the database. The constructor works out the API base address once, and the
 * methods that call the API build their URLs from it. Gerar_ID creates the remote object and
 * stores its id in cndcondo. EnviarArquivo uploads a file to that object, loading the bytes from
 * document storage when none are passed, and then calls GenerateEmbedding if the upload succeeds.
 * RetornaIdRegimento reads the regimento flag of a catalog entry. All HTTP calls block on .Result.
 */
using DALTelmerix;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;

namespace SyvaVia.Telmerix
{
    public partial class RegimentoInterno
    {
        /// <summary>
        /// Set by VerificaLicenca during construction. Callers append relative paths such as
        /// "object" or "generate/{id}/embedding" to it, so it has to end with a slash.
        /// </summary>
        private string _baseAddres;

        /// <summary>
        /// Any failure while working out the address is rethrown as a plain Exception with only the
        /// message, so construction fails and the original exception type and stack trace are lost.
        /// </summary>
        public RegimentoInterno()
        {
            try
            {
                VerificaLicenca();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message.ToString());
            }
        }

        private void VerificaLicenca()
        {
            try
            {
                LicencaFuncionalidades objLicenca = new LicencaFuncionalidades(85);
                int codigoCliente = objLicenca.Retorna_CodigoCliente();
                if (codigoCliente == 9900 || codigoCliente == 9999)
                {
                    _baseAddres = "https://api.regimento.example/v1/";
                }
                else
                {
                    _baseAddres = "https://api.regimento.example/v1/";
                }
                // AppSettings EnderecoApiRegimento, when present, replaces the API address.
                _baseAddres = System.Configuration.ConfigurationManager.AppSettings["EnderecoApiRegimento"] ?? _baseAddres;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message.ToString());
            }
        }

        /// <summary>
        /// Returns true only when the catalog row exists and its regimento column converts to true;
        /// no row gives false. A DBNull in that column makes Convert.ToBoolean throw
        /// InvalidCastException, which the last catch rethrows as Exception.
        /// </summary>
        public bool RetornaIdRegimento(string id)
        {
            DataTable Dados = new DataTable();
            // A new connection is opened for each call; the finally block closes it whether the
            // query succeeds or throws.
            csDALTelmerix oDALTelmerix = new csDALTelmerix(SyvaVia.BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", false);
            DbCommand objCMD = oDALTelmerix.Cria_Comando("Select regimento from glbCatalogo_Docto (nolock) where id = @p_ID");
            objCMD.CommandType = System.Data.CommandType.Text;
            DbParameter[] oPrametro = new DbParameter[1];
            oPrametro[0] = oDALTelmerix.Cria_Parametro("@p_ID");

            for (int i = 0; i < oPrametro.Length; i++)
            {
                oPrametro[i].IsNullable = true;
            }

            oPrametro[0].Value = id;

            objCMD.Parameters.AddRange(oPrametro);

            try
            {
                oDALTelmerix.ExecuteQuery(ref objCMD, ref Dados);
                if (Dados.Rows.Count == 0 || !Convert.ToBoolean(Dados.Rows[0]["regimento"]))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (GoException e)
            {
                throw new GoException(e.Message);
            }
            catch (GoExceptionOperacional e)
            {
                throw new GoExceptionOperacional(e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                oDALTelmerix.FechaConexao();
                objCMD = null;
                oPrametro = null;
            }
        }

        /// <summary>
        /// Checks that the file exists first, so a missing file raises GoExceptionOperacional with
        /// a readable message before Obj_ListarID is ever called.
        /// </summary>
        protected Byte[] RecuperaByte(string IdCatalogo, string idArquivo, string extensao)
        {
            Catalogo_Documentos objdoc = new Catalogo_Documentos();

            if (!objdoc.ArquivoExiste(IdCatalogo, idArquivo, extensao))
            {
                throw new GoExceptionOperacional("O arquivo não existe no servidor de armazenamento");
            }

            return objdoc.Obj_ListarID(idArquivo, IdCatalogo, extensao);
        }

        /// <summary>
        /// Sets id_regimento on the cndcondo row whose codigo matches. The affected-row count is
        /// not checked, so when no row matches nothing changes and no error is raised here.
        /// </summary>
        protected void Update_Cndcondo_Regimento(string condominio, string id_Regimento)
        {
            csDALTelmerix oDALTelmerix = new csDALTelmerix(SyvaVia.BaseUtility.Retorna_StringConexao(), "System.Data.SqlClient", false);
            DbCommand objCMD = oDALTelmerix.Cria_Comando("Update cndcondo Set id_regimento = @p_Id_Regimento Where codigo = @p_Condominio");
            objCMD.CommandType = System.Data.CommandType.Text;
            DbParameter[] oPrametro = new DbParameter[2];
            oPrametro[0] = oDALTelmerix.Cria_Parametro("@p_Condominio");
            oPrametro[1] = oDALTelmerix.Cria_Parametro("@p_Id_Regimento");

            for (int i = 0; i < oPrametro.Length; i++)
            {
                oPrametro[i].IsNullable = true;
            }

            oPrametro[0].Value = condominio;
            oPrametro[1].Value = id_Regimento;

            objCMD.Parameters.AddRange(oPrametro);

            try
            {
                oDALTelmerix.ExecuteNonQuery(ref objCMD);
                return;
            }
            catch (GoException e)
            {
                throw new GoException(e.Message);
            }
            catch (GoExceptionOperacional e)
            {
                throw new GoExceptionOperacional(e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                oDALTelmerix.FechaConexao();
                objCMD = null;
                oPrametro = null;
            }
        }

        /// <summary>
        /// Sends a POST with an empty JSON body to the "object" endpoint. On 200 OK it deserializes
        /// RetornoID, saves its id on the condominium, and then returns that id; any other status
        /// returns "" and saves nothing. Because the database update runs before the return, a
        /// failed update throws and the caller never receives the id.
        /// </summary>
        public string Gerar_ID(string Condominio)
        {
            try
            {
                // ServicePointManager is process-wide, so this also applies TLS 1.2 to other
                // connections the process opens afterwards.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromMinutes(5);
                    client.DefaultRequestHeaders.Add("Authorization", "No Auth");

                    var request = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri(_baseAddres + "object"),
                        Content = new StringContent("", Encoding.UTF8, "application/json")
                    };

                    // Blocks the calling thread until the response arrives or the five-minute
                    // timeout expires.
                    var response = client.SendAsync(request).Result;

                    // Only 200 counts as success. For example, a 201 Created reply also leads to
                    // returning "".
                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        var Resposta = JsonConvert.DeserializeObject<RetornoID>(response.Content.ReadAsStringAsync().Result);
                        Update_Cndcondo_Regimento(Condominio, Resposta.id);
                        return Resposta.id;
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message.ToString());
            }
        }

        /// <summary>
        /// When arquivo is null, the bytes are read from storage using IdCatalogo, idArquivo and
        /// extensao; otherwise those three are not used. The file is posted as multipart field
        /// "file" with name NomeArquivo to object/{idRegimento}/files. Only a 200 reply triggers
        /// GenerateEmbedding; any other status returns without an error.
        /// </summary>
        public void EnviarArquivo(string idRegimento, byte[] arquivo, string NomeArquivo, string extensao, string IdCatalogo, string idArquivo)
        {
            // This client keeps HttpClient's default 100-second timeout and sets no Authorization
            // header, unlike the clients in Gerar_ID and GenerateEmbedding.
            var client = new HttpClient();
            try
            {
                if (arquivo == null)
                {
                    arquivo = RecuperaByte(IdCatalogo, idArquivo, extensao);
                }
                using (var content = new MultipartFormDataContent())
                {
                    var fileContent = new ByteArrayContent(arquivo);
                    fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data");
                    content.Add(fileContent, "file", NomeArquivo);

                    var response = client.PostAsync(_baseAddres + "object/" + idRegimento + "/files", content).Result;

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var Resposta = JsonConvert.DeserializeObject<RetornoID>(response.Content.ReadAsStringAsync().Result);
                        GenerateEmbedding(idRegimento);
                    }
                    return;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Posts a JSON body with an empty extras object to generate/{idRegimento}/embedding. The
        /// reply's status is never checked, so only transport failures or the timeout raise an
        /// exception.
        /// </summary>
        public void GenerateEmbedding(string idRegimento)
        {
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromMinutes(5);
                    client.DefaultRequestHeaders.Add("Authorization", "No Auth");

                    var request = new HttpRequestMessage
                    {
                        Method = HttpMethod.Post,
                        RequestUri = new Uri(_baseAddres + "generate/" + idRegimento + "/embedding"),
                        Content = new StringContent("{  \"extras\": { }}", Encoding.UTF8, "application/json")
                    };

                    var response = client.SendAsync(request).Result;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message.ToString());
            }
        }
        /// <summary>
        /// Shape of the JSON replies from the API; of its properties, Gerar_ID reads only id.
        /// </summary>
        private class RetornoID
        {
            public string object_id { get; set; }
            public string filename { get; set; }
            public string id { get; set; }

            public RetornoID()
            {
            }
        }
    }
}
