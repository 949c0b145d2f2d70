// Stand-in for the middleware REST service that 003's MiddlewareService calls (the caller gives the
// base address), for tests and runs on 127.0.0.1. POST auth/token (grant_type=client_credentials, Basic
// credentials = the stand-in's ClienteId:Segredo) hands out a bearer token; soapConsumer?method=..
// (with that token and an IdLicense or CustomerDocument header) runs the method over the form fields it
// received and answers MiddlewareResult: with header xml=True, Body is a DataSet XML (with schema) of
// one table named after the method whose row holds those fields; with pdf=True, Body is the JSON of a
// small PDF made from them (Base64 when returnBase64=True); otherwise Body is their JSON.
// A wrong credential or token gets 401; soapConsumer/refreshcache answers OK.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

namespace servers
{
    public partial class MiddlewareServidor : ServidorHttp
    {
        public string ClienteId = "telmerix";
        public string Segredo = "segredo-local";
        private readonly HashSet<string> _tokens = new HashSet<string>();

        protected override Resposta Tratar(Requisicao r)
        {
            var json = new JavaScriptSerializer();
            string caminho = r.Caminho.Split('?')[0];
            string autorizacao;
            r.Cabecalhos.TryGetValue("Authorization", out autorizacao);
            autorizacao = autorizacao ?? "";

            if (caminho.EndsWith("/auth/token"))
            {
                string esperado = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(ClienteId + ":" + Segredo));
                if (autorizacao != esperado || HttpUtility.ParseQueryString(r.Corpo)["grant_type"] != "client_credentials")
                    return Resposta.Texto(401, "application/json", "Credenciais inválidas");
                string token = Guid.NewGuid().ToString("N");
                lock (_tokens) _tokens.Add(token);
                return Resposta.Texto(200, "application/json", json.Serialize(new Dictionary<string, object> { { "access_token", token }, { "expires_in", 3600 } }));
            }

            lock (_tokens)
                if (!autorizacao.StartsWith("Bearer ") || !_tokens.Contains(autorizacao.Substring(7)))
                    return Resposta.Texto(401, "application/json", json.Serialize(new { Message = "Token inválido" }));

            if (caminho.EndsWith("/soapConsumer/refreshcache"))
                return Resposta.Texto(200, "application/json", json.Serialize(new { Body = "", Message = "OK" }));
            if (!caminho.EndsWith("/soapConsumer"))
                return Resposta.Texto(404, "application/json", json.Serialize(new { Message = "não encontrado" }));

            var consulta = HttpUtility.ParseQueryString(new Uri("http://x" + r.Caminho).Query);
            if (!r.Cabecalhos.ContainsKey("IdLicense") && !r.Cabecalhos.ContainsKey("CustomerDocument"))
                return Resposta.Texto(400, "application/json", json.Serialize(new { Body = "", Message = "Licença ou documento do cliente não informado" }));
            var campos = HttpUtility.ParseQueryString(r.Corpo ?? "");
            var valores = new Dictionary<string, string>();
            foreach (string chave in campos.AllKeys)
                valores[chave] = campos[chave];
            string metodo = consulta["method"];
            string corpo;
            string xml;
            r.Cabecalhos.TryGetValue("xml", out xml);
            if (xml == "True")
            {
                DataTable tabela = new DataTable(metodo);
                foreach (var v in valores) tabela.Columns.Add(v.Key);
                DataRow linha = tabela.NewRow();
                foreach (var v in valores) linha[v.Key] = v.Value;
                tabela.Rows.Add(linha);
                DataSet ds = new DataSet("Resultado");
                ds.Tables.Add(tabela);
                StringWriter sw = new StringWriter();
                ds.WriteXml(sw, XmlWriteMode.WriteSchema);
                corpo = sw.ToString();
            }
            else if (consulta["pdf"] == "True")
            {
                byte[] pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n% " + metodo + " " + json.Serialize(valores) + "\n%%EOF\n");
                corpo = json.Serialize(new { Pdf = consulta["returnBase64"] == "True" ? Convert.ToBase64String(pdf) : Encoding.ASCII.GetString(pdf) });
            }
            else
                corpo = json.Serialize(new { method = metodo, parametros = valores });
            return Resposta.Texto(200, "application/json; charset=utf-8", json.Serialize(new { Body = corpo, Message = "OK" }));
        }
    }
}
