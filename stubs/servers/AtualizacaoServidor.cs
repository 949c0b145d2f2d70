// Stand-in for the update/notice web service WsAtualizacao (SOAP, namespace http://updates.example/webservices/),
// for tests and runs on 127.0.0.1; AppSettings "wsgosoft.wsatualizacao" points 003's proxy here.
// It keeps what is published to it (notices per system, throttling rules per environment and system) and answers each call from what the caller sends: the notices after the
// caller's last date, the rules of the caller's environment. A call without the token handed out by Get_Acesso is refused.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace servers
{
    public partial class AtualizacaoServidor : ServidorHttp
    {
        public const string Ns = "http://updates.example/webservices/";

        /// <summary>A notice published for a system (0: every system).</summary>
        public partial class Aviso
        {
            public int Codigo;
            public int Sistema;
            public string Descricao;
            public DateTime DataInclusao;
            public DateTime DataBaixa;
            public string Chave = string.Empty;
            public bool Push;
            public string Obs = string.Empty;
            public DateTime? Validade;
        }

        public readonly List<Aviso> Avisos = new List<Aviso>();
        /// <summary>Throttling rules (JSON) per "environment|system".</summary>
        public readonly Dictionary<string, string> RegrasThrottling = new Dictionary<string, string>();

        private readonly HashSet<string> _tokens = new HashSet<string>();

        protected override Resposta Tratar(Requisicao r)
        {
            var p = r.Parametros;
            if (r.Operacao == "Get_Acesso")
            {
                string token;
                using (SHA256 sha = SHA256.Create())
                    token = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(p["usuario"] + "|" + p["senha"] + "|" + Guid.NewGuid())));
                lock (_tokens) _tokens.Add(token);
                return RespostaSoap(Ns, r.Operacao, token);
            }
            string recebido;
            p.TryGetValue("token", out recebido);
            lock (_tokens)
                if (recebido == null || !_tokens.Contains(recebido))
                    return FalhaSoap("Acesso negado: token inválido");

            switch (r.Operacao)
            {
                case "Avisos_ListaNovo":
                    {
                        int sistema = int.Parse(p["Sistema"]);
                        DateTime desde = DateTime.Parse(p["dt_ult_aviso"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                        List<object> slots = new List<object>();
                        lock (Avisos)
                            foreach (Aviso a in Avisos)
                            {
                                if ((a.Sistema != 0 && a.Sistema != sistema) || a.DataInclusao <= desde)
                                    continue;
                                slots.AddRange(new object[] { a.Codigo, a.Descricao, a.DataInclusao, a.DataBaixa, a.Chave, a.Push, a.Obs,
                                    a.Validade.HasValue ? a.Validade.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "0" });
                            }
                        return RespostaSoap(Ns, r.Operacao, slots.ToArray());
                    }
                case "RecuperarThrottling":
                    {
                        string regras;
                        RegrasThrottling.TryGetValue(p["Ambiente"] + "|" + p["Sistema"], out regras);
                        return RespostaSoap(Ns, r.Operacao, regras ?? "[]");
                    }
                default:
                    return FalhaSoap("Operação não disponível: " + r.Operacao);
            }
        }
    }
}
