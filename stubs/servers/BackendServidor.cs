// Stand-in for the product's backend REST API (003's SyvaVia.Backend: AppSettings "EnderecoApiBackend"
// points here), for tests and runs on 127.0.0.1. It checks the caller headers that Backend.CriarRequest
// sets (Talnevan-Username, Talnevan-UserHost) and answers with a ServiceResult built from the request it
// received: the method, the path with query, the user, the client identification and the JSON body.
// A call without user gets 401; a POST/PUT body that is not JSON gets 400 with the error in Errors.
using System.Web.Script.Serialization;

namespace servers
{
    public partial class BackendServidor : ServidorHttp
    {
        protected override Resposta Tratar(Requisicao r)
        {
            var json = new JavaScriptSerializer();
            string usuario, host, cliente;
            r.Cabecalhos.TryGetValue("Talnevan-Username", out usuario);
            r.Cabecalhos.TryGetValue("Talnevan-UserHost", out host);
            r.Cabecalhos.TryGetValue("Talnevan-IdentificacaoCliente", out cliente);
            if (string.IsNullOrEmpty(usuario) || host == null)
                return Resposta.Texto(401, "application/json", "");
            object corpo = null;
            if (!string.IsNullOrEmpty(r.Corpo))
            {
                try { corpo = json.DeserializeObject(r.Corpo); }
                catch (System.ArgumentException ex)
                {
                    return Resposta.Texto(400, "application/json", json.Serialize(new { Errors = new[] { new { Code = 1, Message = "JSON inválido: " + ex.Message } } }));
                }
            }
            return Resposta.Texto(200, "application/json; charset=utf-8", json.Serialize(new
            {
                Errors = new object[0],
                Value = new { Metodo = r.Metodo, Caminho = r.Caminho, Usuario = usuario, Cliente = cliente ?? "", Corpo = corpo }
            }));
        }
    }
}
