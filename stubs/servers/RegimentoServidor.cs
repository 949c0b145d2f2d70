// Stand-in for the house-rules (regimento interno) API that 003's SyvaVia.Telmerix.RegimentoInterno
// calls, for tests and runs on 127.0.0.1; AppSettings "EnderecoApiRegimento" points it here ({Url}v1/).
// POST v1/object creates an object and answers its id; POST v1/object/{id}/files (multipart, field
// "file") stores the file sent under that object; POST v1/generate/{id}/embedding marks the object's
// files as embedded. An unknown object gets 404; embedding an object without files gets 400.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace servers
{
    public partial class RegimentoServidor : ServidorHttp
    {
        public partial class Objeto
        {
            public string Id;
            /// <summary>File name → content received.</summary>
            public Dictionary<string, string> Arquivos = new Dictionary<string, string>();
            public bool Embedding;
        }

        public readonly Dictionary<string, Objeto> Objetos = new Dictionary<string, Objeto>();

        protected override Resposta Tratar(Requisicao r)
        {
            var json = new JavaScriptSerializer();
            string caminho = r.Caminho.Split('?')[0];
            if (r.Metodo != "POST")
                return Resposta.Texto(405, "application/json", "");
            if (caminho == "/v1/object")
            {
                var objeto = new Objeto { Id = Guid.NewGuid().ToString("N") };
                lock (Objetos) Objetos[objeto.Id] = objeto;
                return Resposta.Texto(200, "application/json", json.Serialize(new { id = objeto.Id }));
            }
            Match arquivo = Regex.Match(caminho, "^/v1/object/([^/]+)/files$");
            Match embedding = Regex.Match(caminho, "^/v1/generate/([^/]+)/embedding$");
            string id = arquivo.Success ? arquivo.Groups[1].Value : embedding.Success ? embedding.Groups[1].Value : null;
            Objeto alvo;
            lock (Objetos)
                if (id == null || !Objetos.TryGetValue(id, out alvo))
                    return Resposta.Texto(404, "application/json", json.Serialize(new { detail = "objeto não encontrado" }));
            if (arquivo.Success)
            {
                string tipo;
                r.Cabecalhos.TryGetValue("Content-Type", out tipo);
                Match limite = Regex.Match(tipo ?? "", "boundary=\"?([^\";]+)\"?");
                if (!limite.Success)
                    return Resposta.Texto(400, "application/json", json.Serialize(new { detail = "multipart esperado" }));
                foreach (string parte in r.Corpo.Split(new[] { "--" + limite.Groups[1].Value }, StringSplitOptions.None))
                {
                    Match nome = Regex.Match(parte, "name=\"?file\"?;\\s*filename=\"?([^\";\\r\\n]+)\"?");
                    int inicio = parte.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (!nome.Success || inicio < 0)
                        continue;
                    string conteudo = parte.Substring(inicio + 4);
                    if (conteudo.EndsWith("\r\n")) conteudo = conteudo.Substring(0, conteudo.Length - 2);
                    alvo.Arquivos[nome.Groups[1].Value] = conteudo;
                    return Resposta.Texto(200, "application/json", json.Serialize(new { id = Guid.NewGuid().ToString("N"), object_id = alvo.Id, filename = nome.Groups[1].Value }));
                }
                return Resposta.Texto(400, "application/json", json.Serialize(new { detail = "campo file ausente" }));
            }
            if (alvo.Arquivos.Count == 0)
                return Resposta.Texto(400, "application/json", json.Serialize(new { detail = "objeto sem arquivos" }));
            alvo.Embedding = true;
            return Resposta.Texto(200, "application/json", json.Serialize(new { object_id = alvo.Id, files = alvo.Arquivos.Count }));
        }
    }
}
