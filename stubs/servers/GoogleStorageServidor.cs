// Stand-in for Google Cloud Storage's JSON API, for tests and runs on 127.0.0.1 (no emulator of it is
// served by a registry). The setting Armazenamento_Url_Google points 003's GoogleStorage at
// Url + "storage/v1/". Every call needs the service account's self-signed JWT as Bearer (see Autorizado).
// It keeps the objects it receives per bucket, in memory: bucket get, objects list (prefix, delimiter), insert (resumable, media), get (metadata, alt=media or the
// download/ path of mediaLink) and delete.
// The buckets are given at start; any other answers 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace servers
{
    public partial class GoogleStorageServidor : IDisposable
    {
        public partial class Objeto
        {
            public byte[] Conteudo;
            public string TipoConteudo;
            public long Geracao;
            public DateTime Atualizado;
        }

        private class Envio
        {
            public string Bucket, Nome, TipoConteudo;
            public MemoryStream Dados = new MemoryStream();
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, Envio> _envios = new Dictionary<string, Envio>();
        private long _geracao;

        /// <summary>Objects of each bucket, by name.</summary>
        public readonly Dictionary<string, SortedDictionary<string, Objeto>> Buckets = new Dictionary<string, SortedDictionary<string, Objeto>>();

        /// <summary>Base address, ending with "/".</summary>
        public string Url { get; private set; }

        public GoogleStorageServidor(params string[] buckets)
        {
            foreach (string b in buckets)
                Buckets[b] = new SortedDictionary<string, Objeto>(StringComparer.Ordinal);
            int porta = ServidorHttp.PortaLivre();
            Url = "http://127.0.0.1:" + porta + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Atender) { IsBackground = true }.Start();
        }

        private void Atender()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); } catch { return; }
                try
                {
                    byte[] corpo;
                    using (var ms = new MemoryStream())
                    {
                        // The client library sends JSON bodies gzip-compressed.
                        if (ctx.Request.Headers["Content-Encoding"] == "gzip")
                            using (var gz = new System.IO.Compression.GZipStream(ctx.Request.InputStream, System.IO.Compression.CompressionMode.Decompress))
                                gz.CopyTo(ms);
                        else
                            ctx.Request.InputStream.CopyTo(ms);
                        corpo = ms.ToArray();
                    }
                    lock (Buckets)
                        Tratar(ctx, corpo);
                }
                catch (Exception ex)
                {
                    Responder(ctx, 500, Erro(500, ex.Message));
                }
            }
        }

        private void Tratar(HttpListenerContext ctx, byte[] corpo)
        {
            string bruto = ctx.Request.RawUrl;
            int q = bruto.IndexOf('?');
            var consulta = HttpUtility.ParseQueryString(q < 0 ? string.Empty : bruto.Substring(q + 1));
            string[] partes = (q < 0 ? bruto : bruto.Substring(0, q)).Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            string metodo = ctx.Request.HttpMethod;

            if (!Autorizado(ctx.Request.Headers["Authorization"]))
            {
                Responder(ctx, 401, Erro(401, "Invalid Credentials"));
                return;
            }

            bool envio = partes.Length > 0 && partes[0] == "upload";
            bool midia = consulta["alt"] == "media";
            if (envio || partes.Length > 0 && partes[0] == "download")
            {
                midia = !envio;
                partes = partes.Skip(1).ToArray();
            }
            // Only paths under storage/v1/b/{bucket} are served, so listing buckets with GET
            // storage/v1/b gets 404 here, whereas Cloud Storage returns the project's buckets.
            if (partes.Length < 4 || partes[0] != "storage" || partes[1] != "v1" || partes[2] != "b")
            {
                Responder(ctx, 404, Erro(404, "Not Found"));
                return;
            }
            SortedDictionary<string, Objeto> objetos;
            string bucket = partes[3];
            if (!Buckets.TryGetValue(bucket, out objetos))
            {
                Responder(ctx, 404, Erro(404, "The specified bucket does not exist."));
                return;
            }

            if (envio)
            {
                Enviar(ctx, consulta, corpo, bucket, objetos);
                return;
            }
            if (partes.Length == 4 && metodo == "GET")
            {
                // The bucket resource holds only kind, id, name and selfLink, while Cloud Storage
                // also returns fields such as location, storageClass and timeCreated.
                Responder(ctx, 200, new Dictionary<string, object> { { "kind", "storage#bucket" }, { "id", bucket }, { "name", bucket }, { "selfLink", Url + "storage/v1/b/" + bucket } });
                return;
            }
            if (partes.Length == 5 && partes[4] == "o" && metodo == "GET")
            {
                Listar(ctx, consulta, bucket, objetos);
                return;
            }
            if (partes.Length >= 6 && partes[4] == "o")
            {
                string nome = string.Join("/", partes.Skip(5));
                Objeto objeto;
                if (!objetos.TryGetValue(nome, out objeto))
                {
                    Responder(ctx, 404, Erro(404, "No such object: " + bucket + "/" + nome));
                    return;
                }
                if (metodo == "DELETE")
                {
                    objetos.Remove(nome);
                    Responder(ctx, 204, null);
                }
                else if (metodo == "GET" && midia)
                {
                    // The generation parameter of mediaLink is ignored and the stored object is
                    // served, while Cloud Storage serves the generation that is asked for.
                    ctx.Response.StatusCode = 200;
                    ctx.Response.ContentType = objeto.TipoConteudo;
                    ctx.Response.ContentLength64 = objeto.Conteudo.Length;
                    ctx.Response.OutputStream.Write(objeto.Conteudo, 0, objeto.Conteudo.Length);
                    ctx.Response.Close();
                }
                else if (metodo == "GET")
                    Responder(ctx, 200, Descricao(bucket, nome, objeto));
                else
                    Responder(ctx, 405, Erro(405, "Method not allowed"));
                return;
            }
            Responder(ctx, 404, Erro(404, "Not Found"));
        }

        /// <summary>
        /// The client library signs its own JWT with the service account's key (self-signed access,
        /// audience the service's root): RS256, issuer = subject, audience this server, not expired.
        /// The public key is not known here, so the signature itself is not checked.
        /// </summary>
        private bool Autorizado(string autorizacao)
        {
            if (autorizacao == null || !autorizacao.StartsWith("Bearer "))
                return false;
            string[] partes = autorizacao.Substring(7).Split('.');
            if (partes.Length != 3 || partes[2].Length == 0)
                return false;
            var leitor = new JavaScriptSerializer();
            var cabecalho = leitor.Deserialize<Dictionary<string, object>>(Base64Url(partes[0]));
            var carga = leitor.Deserialize<Dictionary<string, object>>(Base64Url(partes[1]));
            object alg, iss, sub, aud, exp;
            return cabecalho.TryGetValue("alg", out alg) && (string)alg == "RS256"
                && carga.TryGetValue("iss", out iss) && carga.TryGetValue("sub", out sub) && Equals(iss, sub)
                && carga.TryGetValue("aud", out aud) && (string)aud == Url
                && carga.TryGetValue("exp", out exp) && Convert.ToInt64(exp) > (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        private static string Base64Url(string texto)
        {
            string b64 = texto.Replace('-', '+').Replace('_', '/');
            return Encoding.UTF8.GetString(Convert.FromBase64String(b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=')));
        }

        private void Listar(HttpListenerContext ctx, System.Collections.Specialized.NameValueCollection consulta, string bucket, SortedDictionary<string, Objeto> objetos)
        {
            string prefixo = consulta["prefix"] ?? string.Empty;
            string delimitador = consulta["delimiter"];
            var itens = new List<object>();
            var prefixos = new SortedSet<string>(StringComparer.Ordinal);
            // Every matching object and prefix comes back in one response, with maxResults and
            // pageToken ignored and no nextPageToken, unlike Cloud Storage, which pages its
            // listings.
            foreach (var o in objetos.Where(o => o.Key.StartsWith(prefixo, StringComparison.Ordinal)))
            {
                int d = string.IsNullOrEmpty(delimitador) ? -1 : o.Key.IndexOf(delimitador, prefixo.Length, StringComparison.Ordinal);
                if (d >= 0)
                    prefixos.Add(o.Key.Substring(0, d + delimitador.Length));
                else
                    itens.Add(Descricao(bucket, o.Key, o.Value));
            }
            var resposta = new Dictionary<string, object> { { "kind", "storage#objects" } };
            if (itens.Count > 0)
                resposta["items"] = itens;
            if (prefixos.Count > 0)
                resposta["prefixes"] = prefixos.ToList();
            Responder(ctx, 200, resposta);
        }

        private void Enviar(HttpListenerContext ctx, System.Collections.Specialized.NameValueCollection consulta, byte[] corpo, string bucket, SortedDictionary<string, Objeto> objetos)
        {
            string tipo = consulta["uploadType"];
            if (tipo == "media" && ctx.Request.HttpMethod == "POST")
            {
                Guardar(ctx, new Envio { Bucket = bucket, Nome = consulta["name"], TipoConteudo = ctx.Request.ContentType }, corpo, objetos);
                return;
            }
            if (tipo != "resumable")
            {
                // uploadType=multipart, which Cloud Storage accepts, gets 400 in this stub, as
                // does any type other than media and resumable.
                Responder(ctx, 400, Erro(400, "uploadType " + tipo + " not supported"));
                return;
            }
            string id = consulta["upload_id"];
            if (id == null && ctx.Request.HttpMethod == "POST")
            {
                var metadados = corpo.Length == 0 ? new Dictionary<string, object>()
                    : new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(corpo));
                object nome, tipoConteudo;
                metadados.TryGetValue("name", out nome);
                metadados.TryGetValue("contentType", out tipoConteudo);
                id = Guid.NewGuid().ToString("N");
                _envios[id] = new Envio
                {
                    Bucket = bucket,
                    Nome = (string)nome ?? consulta["name"],
                    TipoConteudo = (string)tipoConteudo ?? ctx.Request.Headers["X-Upload-Content-Type"]
                };
                ctx.Response.AddHeader("Location", Url + "upload/storage/v1/b/" + Uri.EscapeDataString(bucket) + "/o?uploadType=resumable&upload_id=" + id);
                Responder(ctx, 200, null);
                return;
            }
            Envio pendente;
            if (id == null || !_envios.TryGetValue(id, out pendente))
            {
                Responder(ctx, 404, Erro(404, "No such upload session"));
                return;
            }
            pendente.Dados.Write(corpo, 0, corpo.Length);
            // Content-Range: "bytes a-b/total", "bytes a-b/*" or "bytes */total".
            string faixa = ctx.Request.Headers["Content-Range"] ?? string.Empty;
            string total = faixa.Contains("/") ? faixa.Substring(faixa.IndexOf('/') + 1) : "*";
            if (total != "*" && long.Parse(total) == pendente.Dados.Length)
            {
                _envios.Remove(id);
                Guardar(ctx, pendente, pendente.Dados.ToArray(), objetos);
                return;
            }
            if (pendente.Dados.Length > 0)
                ctx.Response.AddHeader("Range", "bytes=0-" + (pendente.Dados.Length - 1));
            Responder(ctx, 308, null);
        }

        private void Guardar(HttpListenerContext ctx, Envio envio, byte[] conteudo, SortedDictionary<string, Objeto> objetos)
        {
            if (string.IsNullOrEmpty(envio.Nome))
            {
                Responder(ctx, 400, Erro(400, "Required: name"));
                return;
            }
            var objeto = new Objeto
            {
                Conteudo = conteudo,
                TipoConteudo = string.IsNullOrEmpty(envio.TipoConteudo) ? "application/octet-stream" : envio.TipoConteudo,
                Geracao = Interlocked.Increment(ref _geracao),
                Atualizado = DateTime.UtcNow
            };
            // The object is replaced without checking ifGenerationMatch or any other precondition,
            // while Cloud Storage checks them and answers 412 when one fails.
            objetos[envio.Nome] = objeto;
            Responder(ctx, 200, Descricao(envio.Bucket, envio.Nome, objeto));
        }

        private Dictionary<string, object> Descricao(string bucket, string nome, Objeto objeto)
        {
            // The description has no crc32c, which Cloud Storage returns beside md5Hash.
            string caminho = "storage/v1/b/" + Uri.EscapeDataString(bucket) + "/o/" + Uri.EscapeDataString(nome);
            string data = objeto.Atualizado.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
            using (MD5 md5 = MD5.Create())
                return new Dictionary<string, object>
                {
                    { "kind", "storage#object" },
                    { "id", bucket + "/" + nome + "/" + objeto.Geracao },
                    { "selfLink", Url + caminho },
                    { "mediaLink", Url + "download/" + caminho + "?generation=" + objeto.Geracao + "&alt=media" },
                    { "name", nome },
                    { "bucket", bucket },
                    { "generation", objeto.Geracao.ToString() },
                    { "metageneration", "1" },
                    { "contentType", objeto.TipoConteudo },
                    { "size", objeto.Conteudo.Length.ToString() },
                    { "md5Hash", Convert.ToBase64String(md5.ComputeHash(objeto.Conteudo)) },
                    { "timeCreated", data },
                    { "updated", data }
                };
        }

        private static Dictionary<string, object> Erro(int codigo, string mensagem)
        {
            return new Dictionary<string, object>
            {
                { "error", new Dictionary<string, object> { { "code", codigo }, { "message", mensagem }, { "errors", new[] { new Dictionary<string, object> { { "message", mensagem }, { "domain", "global" } } } } } }
            };
        }

        private static void Responder(HttpListenerContext ctx, int status, Dictionary<string, object> json)
        {
            try
            {
                ctx.Response.StatusCode = status;
                byte[] corpo = json == null ? new byte[0] : Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(json));
                if (json != null)
                    ctx.Response.ContentType = "application/json; charset=UTF-8";
                ctx.Response.ContentLength64 = corpo.Length;
                ctx.Response.OutputStream.Write(corpo, 0, corpo.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        public void Dispose()
        {
            try { _listener.Stop(); _listener.Close(); } catch (Exception) { }
        }
    }
}
