// Stand-in for the eNotas Gateway REST API (path /enotas, same listener as the NFS-e services):
// companies and their NFS-e kept in memory; a request with another API key is refused (401, the
// API's error list); an emission request gets the next NFS-e number and comes back authorised.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace servers
{
    public partial class NfseServidor
    {
        /// <summary>API key the eNotas stand-in accepts ("Authorization: Basic &lt;key&gt;").</summary>
        public string ChaveENotas = "chave-enotas";

        public readonly Dictionary<string, Dictionary<string, object>> EmpresasENotas = new Dictionary<string, Dictionary<string, object>>();
        public readonly Dictionary<string, Dictionary<string, object>> NotasENotas = new Dictionary<string, Dictionary<string, object>>();
        private int _proximaNotaENotas = 1;

        private void ResponderENotas(HttpListenerContext contexto)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            string corpo;
            using (StreamReader leitor = new StreamReader(contexto.Request.InputStream, Encoding.UTF8))
                corpo = leitor.ReadToEnd();

            if (contexto.Request.Headers["Authorization"] != "Basic " + ChaveENotas)
            {
                EnviarJson(contexto, 401, json.Serialize(new[] { new { codigo = "401", mensagem = "Chave de API inválida." } }));
                return;
            }

            // /enotas/empresas[/{id}[/nfes[/{nfeId}]]]
            string[] partes = contexto.Request.Url.AbsolutePath.Trim('/').Split('/');
            string metodo = contexto.Request.HttpMethod;
            lock (this)
            {
                if (partes.Length == 2 && metodo == "POST")
                {
                    Dictionary<string, object> empresa = json.Deserialize<Dictionary<string, object>>(corpo);
                    if (!empresa.ContainsKey("cnpj") || Convert.ToString(empresa["cnpj"]).Length != 14)
                    {
                        EnviarJson(contexto, 400, json.Serialize(new[] { new { codigo = "CNPJ", mensagem = "CNPJ da empresa inválido." } }));
                        return;
                    }
                    string id = Guid.NewGuid().ToString();
                    empresa["id"] = id;
                    EmpresasENotas[id] = empresa;
                    EnviarJson(contexto, 200, json.Serialize(new { empresaId = id }));
                    return;
                }

                Dictionary<string, object> cadastro;
                if (partes.Length < 3 || !EmpresasENotas.TryGetValue(partes[2], out cadastro))
                {
                    EnviarJson(contexto, 404, "[]");
                    return;
                }
                if (partes.Length == 3 && metodo == "GET")
                {
                    EnviarJson(contexto, 200, json.Serialize(cadastro));
                    return;
                }
                if (partes.Length == 4 && partes[3] == "nfes" && metodo == "POST")
                {
                    Dictionary<string, object> nota = json.Deserialize<Dictionary<string, object>>(corpo);
                    string nfeId = Guid.NewGuid().ToString();
                    nota["id"] = nfeId;
                    nota["empresaId"] = partes[2];
                    nota["numero"] = _proximaNotaENotas++;
                    // The note is set to Autorizada at once and never goes through a pending
                    // status. The eNotas API authorises emissions asynchronously, so a client
                    // reading the note there may first see it still awaiting authorisation.
                    nota["status"] = "Autorizada";
                    nota["codigoVerificacao"] = nfeId.Substring(0, 8).ToUpperInvariant();
                    nota["dataAutorizacao"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    NotasENotas[nfeId] = nota;
                    EnviarJson(contexto, 200, json.Serialize(new { nfeId = nfeId }));
                    return;
                }
                Dictionary<string, object> existente;
                if (partes.Length == 5 && partes[3] == "nfes" && NotasENotas.TryGetValue(partes[4], out existente) && Convert.ToString(existente["empresaId"]) == partes[2])
                {
                    if (metodo == "GET")
                    {
                        EnviarJson(contexto, 200, json.Serialize(existente));
                        return;
                    }
                    if (metodo == "DELETE")
                    {
                        existente["status"] = "Cancelada";
                        EnviarJson(contexto, 200, json.Serialize(new { nfeId = partes[4] }));
                        return;
                    }
                }
            }
            EnviarJson(contexto, 404, "[]");
        }

        private static void EnviarJson(HttpListenerContext contexto, int status, string texto)
        {
            byte[] dados = Encoding.UTF8.GetBytes(texto);
            contexto.Response.StatusCode = status;
            contexto.Response.ContentType = "application/json; charset=utf-8";
            contexto.Response.ContentLength64 = dados.Length;
            contexto.Response.OutputStream.Write(dados, 0, dados.Length);
            contexto.Response.OutputStream.Close();
        }
    }
}
