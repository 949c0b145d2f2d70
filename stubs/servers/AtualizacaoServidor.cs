// Stand-in for the update/notice web service WsAtualizacao (SOAP, namespace http://updates.example/webservices/),
// for tests and runs on 127.0.0.1; AppSettings "wsgosoft.wsatualizacao" points 003's proxy here.
// It keeps what is published to it (notices and help materials per system, throttling rules per environment and system) and answers each call from what the caller sends:
// the notices and materials after the caller's last date, the rules of the caller's environment. A call without the token handed out by Get_Acesso is refused.
using System;
using System.Collections.Generic;
using System.Data;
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

        /// <summary>A help material (document, video...) of a page of a system, filed under a theme.</summary>
        public partial class Material
        {
            public int Id;
            public int Sistema;
            public int PaginaId;
            public int Tipo;
            public string Descricao;
            public string Url;
            public DateTime DataExibicao;
            public DateTime DataDocto;
            public DateTime? DataBaixa;
            public int IdTema;
            public string Tema;
            public int Ordem;
        }

        public readonly List<Material> Materiais = new List<Material>();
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
                case "Materiais_Lista":
                    {
                        // Three tables: the materials of the system dated after dt_ult_aviso, their themes, and the theme-material links.
                        int sistema = int.Parse(p["Sistema"]);
                        DateTime desde = DateTime.Parse(p["dt_ult_aviso"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                        DataSet ds = new DataSet("Materiais");
                        DataTable doctos = ds.Tables.Add("Doctos");
                        foreach (string c in new[] { "id", "cod_aplicacao", "paginaid", "tipo" }) doctos.Columns.Add(c, typeof(int));
                        doctos.Columns.Add("descricao", typeof(string));
                        doctos.Columns.Add("url", typeof(string));
                        foreach (string c in new[] { "data_exibicao", "data_docto", "data_baixa" }) doctos.Columns.Add(c, typeof(DateTime));
                        DataTable temas = ds.Tables.Add("Temas");
                        temas.Columns.Add("id", typeof(int));
                        temas.Columns.Add("nome", typeof(string));
                        temas.Columns.Add("codaplicacao", typeof(int));
                        temas.Columns.Add("data_exibicao", typeof(DateTime));
                        temas.Columns.Add("data_baixa", typeof(DateTime));
                        DataTable ligacoes = ds.Tables.Add("TemasDoctos");
                        foreach (string c in new[] { "id", "idgrupo", "iddocto", "ordem" }) ligacoes.Columns.Add(c, typeof(int));
                        lock (Materiais)
                            foreach (Material m in Materiais)
                            {
                                if ((m.Sistema != 0 && m.Sistema != sistema) || m.DataDocto <= desde)
                                    continue;
                                doctos.Rows.Add(m.Id, m.Sistema, m.PaginaId, m.Tipo, m.Descricao, m.Url, m.DataExibicao, m.DataDocto, (object)m.DataBaixa ?? DBNull.Value);
                                if (temas.Select("id = " + m.IdTema).Length == 0)
                                    temas.Rows.Add(m.IdTema, m.Tema, m.Sistema, m.DataExibicao, DBNull.Value);
                                ligacoes.Rows.Add(ligacoes.Rows.Count + 1, m.IdTema, m.Id, m.Ordem);
                            }
                        return RespostaSoap(Ns, r.Operacao, ds);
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
