// Stand-in for the postcode (CEP) services that 003's CEP class tries in turn, for tests and runs on
// 127.0.0.1. As the real services are separate hosts, each one is served at its own address (its own
// port); Definicoes holds the setting that points the code at each (SyvaVia_wsCorreios_AtendeClienteService
// → {Url}correios, CEP_ViaCep, CEP_PostMon, CEP_RepublicaVirtual, CEP_CorreiosMovel, CEP_BuscarCep).
// Every service answers in its own format from the addresses registered with the stand-in, looked up by
// the CEP that was sent; an unknown CEP gets each service's "not found" answer. A service listed in
// Fora answers 503, as one that is down.
using System;
using System.Collections.Generic;
using System.Security;
using System.Web;
using System.Web.Script.Serialization;

namespace servers
{
    public partial class CepServidor : ServidorHttp
    {
        public partial class Endereco
        {
            public string TipoLogradouro;
            public string Logradouro;
            public string Bairro;
            public string Cidade;
            public string Uf;
        }

        /// <summary>Addresses by CEP (8 digits).</summary>
        public readonly Dictionary<string, Endereco> Enderecos = new Dictionary<string, Endereco>();
        /// <summary>Services that are down: "correios", "viacep", "postmon", "republicavirtual", "correiosmovel", "buscarcep".</summary>
        public readonly HashSet<string> Fora = new HashSet<string>();
        /// <summary>Setting → address of the service it points at (Correios SOAP at Url, each other service at its own port).</summary>
        public readonly Dictionary<string, string> Definicoes = new Dictionary<string, string>();
        private readonly List<Servico> _servicos = new List<Servico>();

        /// <summary>One of the other services, at its own port; its requests are kept with the stand-in's.</summary>
        private sealed class Servico : ServidorHttp
        {
            private readonly CepServidor _cep;
            public readonly string Nome;
            public Servico(CepServidor cep, string nome) { _cep = cep; Nome = nome; }

            protected override Resposta Tratar(Requisicao r)
            {
                lock (_cep.Requisicoes)
                    _cep.Requisicoes.Add(r);
                return _cep.Tratar(Nome, r);
            }
        }

        public CepServidor()
        {
            Definicoes["SyvaVia_wsCorreios_AtendeClienteService"] = Url + "correios";
            foreach (string[] s in new[] { new[] { "CEP_ViaCep", "viacep" }, new[] { "CEP_PostMon", "postmon" },
                new[] { "CEP_RepublicaVirtual", "republicavirtual" }, new[] { "CEP_CorreiosMovel", "correiosmovel" }, new[] { "CEP_BuscarCep", "buscarcep" } })
            {
                var servico = new Servico(this, s[1]);
                _servicos.Add(servico);
                Definicoes[s[0]] = servico.Url;
            }
        }

        public override void Dispose()
        {
            foreach (Servico s in _servicos)
                s.Dispose();
            base.Dispose();
        }

        protected override Resposta Tratar(Requisicao r)
        {
            return Tratar("correios", r);
        }

        /// <summary>A request to the service named proprio: a path of another service is not found there.</summary>
        private Resposta Tratar(string proprio, Requisicao r)
        {
            string caminho = r.Caminho.Split('?')[0];
            string servico;
            string cep;
            if (r.Operacao == "consultaCEP") { servico = "correios"; cep = r.Parametros["cep"]; }
            else if (caminho.StartsWith("/ws/")) { servico = "viacep"; cep = caminho.Split('/')[2]; }
            else if (caminho.StartsWith("/v1/cep/")) { servico = "postmon"; cep = caminho.Substring(8); }
            else if (caminho == "/web_cep.php") { servico = "republicavirtual"; cep = HttpUtility.ParseQueryString(new Uri("http://x" + r.Caminho).Query)["cep"]; }
            else if (caminho == "/movel/buscaCepConfirma.do") { servico = "correiosmovel"; cep = HttpUtility.ParseQueryString(r.Corpo)["cepEntrada"]; }
            else if (caminho == "/") { servico = "buscarcep"; cep = HttpUtility.ParseQueryString(new Uri("http://x" + r.Caminho).Query)["cep"]; }
            else { servico = null; cep = null; }
            if (servico != proprio)
                return Resposta.Texto(404, "text/plain", "não encontrado");

            if (Fora.Contains(servico))
                return Resposta.Texto(503, "text/plain", "serviço indisponível");

            Endereco e;
            Enderecos.TryGetValue(cep ?? "", out e);
            string completo = e == null ? null : (e.TipoLogradouro + " " + e.Logradouro).Trim();
            var json = new JavaScriptSerializer();
            switch (servico)
            {
                case "correios":
                    if (e == null)
                        return FalhaSoap("CEP NAO ENCONTRADO");
                    return Resposta.Texto(200, "text/xml; charset=utf-8",
                        "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                        "<ns2:consultaCEPResponse xmlns:ns2=\"http://cliente.bean.master.sigep.bsb.correios.com.br/\"><return>" +
                        "<bairro>" + SecurityElement.Escape(e.Bairro) + "</bairro><cidade>" + SecurityElement.Escape(e.Cidade) + "</cidade>" +
                        "<end>" + SecurityElement.Escape(completo) + "</end><uf>" + e.Uf + "</uf></return></ns2:consultaCEPResponse></soap:Body></soap:Envelope>");
                case "viacep":
                    return Resposta.Texto(200, "application/json; charset=utf-8", e == null ? "{\"erro\": true}" :
                        json.Serialize(new { cep = cep, logradouro = completo, bairro = e.Bairro, localidade = e.Cidade, uf = e.Uf }));
                case "postmon":
                    return e == null ? Resposta.Texto(404, "application/json", "") :
                        Resposta.Texto(200, "application/json; charset=utf-8", json.Serialize(new { cep = cep, logradouro = completo, bairro = e.Bairro, cidade = e.Cidade, estado = e.Uf }));
                case "republicavirtual":
                    return Resposta.Texto(200, "application/json; charset=utf-8", e == null ? "{\"resultado\":\"0\",\"logradouro\":\"\"}" :
                        json.Serialize(new { resultado = "1", tipo_logradouro = e.TipoLogradouro, logradouro = e.Logradouro, bairro = e.Bairro, cidade = e.Cidade, uf = e.Uf }));
                case "correiosmovel":
                    return Resposta.Texto(200, "text/html; charset=iso-8859-1", e == null ? "<html><body>CEP NAO ENCONTRADO</body></html>" :
                        "<html><body><span class=\"resposta\">Logradouro: </span><span class=\"respostadestaque\">" + HttpUtility.HtmlEncode(completo) + "</span>" +
                        "<span class=\"resposta\">Bairro: </span><span class=\"respostadestaque\">" + HttpUtility.HtmlEncode(e.Bairro) + "</span>" +
                        "<span class=\"resposta\">Localidade / UF: </span><span class=\"respostadestaque\">" + HttpUtility.HtmlEncode(e.Cidade) + "   /" + e.Uf + "</span></body></html>");
                default:
                    return Resposta.Texto(200, "text/xml; charset=utf-8", e == null ? "<webservicecep><resultado>-1</resultado></webservicecep>" :
                        "<webservicecep><resultado>1</resultado><uf>" + e.Uf + "</uf><cidade>" + SecurityElement.Escape(e.Cidade) + "</cidade><bairro>" +
                        SecurityElement.Escape(e.Bairro) + "</bairro><tipo_logradouro>" + SecurityElement.Escape(e.TipoLogradouro) + "</tipo_logradouro><logradouro>" +
                        SecurityElement.Escape(e.Logradouro) + "</logradouro></webservicecep>");
            }
        }
    }
}
