// Stand-in for the SaaS web API that resolves a tenant (POST {host}/cliente/connectioninfo, form
// guid=..&identifCliente=.., with the Authorization header SaasUtility sends), for tests and runs on
// 127.0.0.1; AppSettings "HostWebApiSAAS" points 003's SaasUtility here. It answers from the tenants
// registered with it: the one whose guid or identifier was sent, or code 0 when there is none.
// A request without an Authorization header gets 401; one that is not a form gets 400.
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;

namespace servers
{
    public partial class SaasServidor : ServidorHttp
    {
        /// <summary>A tenant as the SaaS registry keeps it (the database password is kept encrypted).</summary>
        public partial class Cliente
        {
            public Guid Guid;
            public string Identificador;
            public int Codigo;
            public int CodigoLicenca;
            public string Nome;
            public int CodigoAmbiente;
            public string Servidor;
            public string Banco;
            public string Usuario;
            public string SenhaCriptografada;
        }

        public readonly List<Cliente> Clientes = new List<Cliente>();

        protected override Resposta Tratar(Requisicao r)
        {
            if (!r.Caminho.EndsWith("/cliente/connectioninfo") || r.Metodo != "POST")
                return Resposta.Texto(404, "text/plain", "não encontrado");
            string autorizacao;
            if (!r.Cabecalhos.TryGetValue("Authorization", out autorizacao) || string.IsNullOrWhiteSpace(autorizacao))
                return Resposta.Texto(401, "text/plain", "não autorizado");
            if (!r.Cabecalhos.ContainsKey("Content-Type") || !r.Cabecalhos["Content-Type"].StartsWith("application/x-www-form-urlencoded"))
                return Resposta.Texto(400, "text/plain", "formulário esperado");

            var form = HttpUtility.ParseQueryString(r.Corpo);
            Guid guid;
            bool temGuid = Guid.TryParseExact(form["guid"] ?? "", "N", out guid);
            string identificador = form["identifCliente"];
            Cliente achado = null;
            lock (Clientes)
                foreach (Cliente c in Clientes)
                    if ((temGuid && c.Guid == guid) || (!string.IsNullOrEmpty(identificador) && c.Identificador == identificador))
                        achado = c;

            object resposta = achado == null ? (object)new { code = 0 } : new
            {
                code = achado.Codigo,
                codelicense = achado.CodigoLicenca,
                name = achado.Nome,
                codigoambiente = achado.CodigoAmbiente,
                databaseaddress = achado.Servidor,
                databasename = achado.Banco,
                databaseuser = achado.Usuario,
                databasepassword = achado.SenhaCriptografada
            };
            return Resposta.Texto(200, "application/json; charset=utf-8", new JavaScriptSerializer().Serialize(resposta));
        }
    }
}
