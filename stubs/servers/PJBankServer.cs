// Stand-in for the PJBank payment service and its middleware (boletos, credentials, payments,
// digital and investment accounts), for tests and runs on 127.0.0.1. It keeps what it is sent and
// answers from it: a boleto is registered and can be queried and cancelled; it stays unpaid until
// the caller of this stand-in marks it paid (MarcarPago); a payment waits for approval until
// AprovarPagamento, and only then has a receipt. The agency look-up of a licence answers from
// Agencias. One HttpListener (Url) serves all of it; the product reaches it through its
// PJBank_Url* settings.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

public partial class PJBankServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly JavaScriptSerializer _json = new JavaScriptSerializer();
    private readonly object _trava = new object();
    private int _sequencia = 1000;

    /// <summary>Credencial de recebimento → dados enviados, chave e boletos.</summary>
    public Dictionary<string, Credencial> Credenciais { get; } = new Dictionary<string, Credencial>();
    /// <summary>Credencial da conta digital → dados enviados, chave, administradores, documentos.</summary>
    public Dictionary<string, ContaDigital> ContasDigitais { get; } = new Dictionary<string, ContaDigital>();
    /// <summary>Id da operação → pagamento enviado.</summary>
    public Dictionary<string, Pagamento> Pagamentos { get; } = new Dictionary<string, Pagamento>();
    /// <summary>Credencial da conta rendimento → conta.</summary>
    public Dictionary<string, ContaRendimento> ContasRendimento { get; } = new Dictionary<string, ContaRendimento>();
    /// <summary>Código da licença → agência PJBank da licença e tarifa do boleto.</summary>
    public Dictionary<string, Agencia> Agencias { get; } = new Dictionary<string, Agencia>();
    /// <summary>Requisições recebidas ("MÉTODO caminho").</summary>
    public List<string> Requisicoes { get; } = new List<string>();
    /// <summary>Called with "MÉTODO caminho" after each request is handled, before the answer goes out.</summary>
    public Action<string> AoAtender { get; set; }

    public string Url { get; }

    public class Credencial
    {
        public string Chave;
        public Dictionary<string, object> Dados;
        public List<Dictionary<string, object>> Boletos = new List<Dictionary<string, object>>();
    }

    public class ContaDigital
    {
        public string Chave;
        public Dictionary<string, object> Dados;
        public Dictionary<string, string> Administradores = new Dictionary<string, string>();
        public List<Dictionary<string, object>> Documentos = new List<Dictionary<string, object>>();
        public decimal Saldo;
    }

    public class Pagamento
    {
        public string Credencial;
        public Dictionary<string, object> Dados;
        public string Status = "AGUARDANDO_APROVACAO";
        public List<Dictionary<string, object>> Documentos = new List<Dictionary<string, object>>();
    }

    public class Agencia
    {
        public string Numero;
        public decimal Tarifa;
    }

    public class ContaRendimento
    {
        public string ContaDigital;
        public string Chave;
        public Dictionary<string, object> Dados;
        public decimal Saldo;
        public bool Encerrada;
    }

    private class Requisicao
    {
        public string Metodo, Caminho, Corpo;
        public NameValueCollection Consulta, Cabecalhos;
    }

    private class Resposta
    {
        public int Status = 200;
        public string Tipo = "application/json";
        public byte[] Corpo = new byte[0];
    }

    /// <param name="port">port of the HttpListener</param>
    public PJBankServer(int port)
    {
        Url = "http://127.0.0.1:" + port + "/api/v1/";
        _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public PJBankServer Start()
    {
        _listener.Start();
        new Thread(LoopListener) { IsBackground = true }.Start();
        return this;
    }

    #region Chamadas do próprio teste (o que o banco faria do lado de lá)

    /// <summary>A collection credential that already exists at the bank (e.g. opened in its portal).</summary>
    public string[] NovaCredencial(string cnpj)
    {
        lock (_trava)
        {
            string credencial = Hex(), chave = Hex();
            Credenciais[credencial] = new Credencial { Chave = chave, Dados = new Dictionary<string, object> { ["cnpj"] = cnpj } };
            return new[] { credencial, chave };
        }
    }

    /// <summary>A digital account that already exists at the bank, with the balance given.</summary>
    public string[] NovaContaDigital(string cnpj, decimal saldo)
    {
        lock (_trava)
        {
            string credencial = Hex(), chave = Hex();
            ContasDigitais[credencial] = new ContaDigital { Chave = chave, Saldo = saldo, Dados = new Dictionary<string, object> { ["cnpj"] = cnpj } };
            return new[] { credencial, chave };
        }
    }

    /// <summary>A transfer received into the digital account.</summary>
    public void Depositar(string credencial, decimal valor)
    {
        lock (_trava)
            ContasDigitais[credencial].Saldo += valor;
    }

    /// <summary>The payer pays the boleto (pedido_numero) on the date given with the amount given.</summary>
    public void MarcarPago(string credencial, int pedidoNumero, decimal valorPago, DateTime data)
    {
        lock (_trava)
        {
            Dictionary<string, object> b = Credenciais[credencial].Boletos.First(x => (string)x["pedido_numero"] == pedidoNumero.ToString());
            decimal tarifa = Decimal(Credenciais[credencial].Dados, "valor_taxa_boleto");
            b["data_pagamento"] = data.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            b["data_credito"] = data.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            b["valor_pago"] = valorPago.ToString(CultureInfo.InvariantCulture);
            b["valor_tarifa"] = tarifa.ToString(CultureInfo.InvariantCulture);
            b["valor_liquido"] = (valorPago - tarifa).ToString(CultureInfo.InvariantCulture);
            b["pago"] = "1";
        }
    }

    /// <summary>The account holder approves the payment in the bank's app; it is then carried out.</summary>
    public void AprovarPagamento(string idOperacao)
    {
        lock (_trava)
        {
            Pagamento p = Pagamentos[idOperacao];
            p.Status = "EFETIVADO";
            if (ContasDigitais.ContainsKey(p.Credencial))
                ContasDigitais[p.Credencial].Saldo -= Decimal(p.Dados, "valor");
        }
    }

    #endregion

    #region Entrada (HttpListener)

    private void LoopListener()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = _listener.GetContext(); } catch { return; }
            try
            {
                var req = new Requisicao
                {
                    Metodo = ctx.Request.HttpMethod,
                    Caminho = ctx.Request.Url.AbsolutePath,
                    Consulta = ctx.Request.QueryString,
                    Cabecalhos = ctx.Request.Headers,
                    Corpo = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd()
                };
                Resposta r = Atende(req);
                ctx.Response.StatusCode = r.Status;
                ctx.Response.ContentType = r.Tipo;
                ctx.Response.ContentLength64 = r.Corpo.Length;
                ctx.Response.OutputStream.Write(r.Corpo, 0, r.Corpo.Length);
                ctx.Response.Close();
            }
            catch
            {
                try { ctx.Response.Abort(); } catch { }
            }
        }
    }

    #endregion

    #region Serviço

    private Resposta Atende(Requisicao req)
    {
        lock (_trava)
        {
            Requisicoes.Add(req.Metodo + " " + req.Caminho);
            try
            {
                Resposta r = Rota(req);
                AoAtender?.Invoke(req.Metodo + " " + req.Caminho);
                return r;
            }
            catch (Exception ex)
            {
                return Json(500, Erro(500, ex.Message));
            }
        }
    }

    private Resposta Rota(Requisicao req)
    {
        string caminho = req.Caminho;
        // Public boleto page (Inadimplência Zero): pjbank.com.br/subadquirente/api/publico/boleto?i=hash
        if (caminho.EndsWith("/api/publico/boleto"))
        {
            Dictionary<string, object> b = Credenciais.Values.SelectMany(c => c.Boletos).FirstOrDefault(x => (string)x["hash"] == req.Consulta["i"]);
            return b == null ? Json(404, Erro(404, "Boleto não encontrado")) : Json(200, b);
        }
        // Agency look-up of the licence (middleware of the maker), from Agencias
        if (caminho.EndsWith("/PJBank/ConsultaAgencia"))
        {
            Agencia ag;
            if (!Agencias.TryGetValue(req.Consulta["cod_licenca"] ?? "", out ag))
                return Json(404, Erro(404, "Nenhuma agência para a licença " + req.Consulta["cod_licenca"]));
            return Json(200, new Dictionary<string, object> { ["codigo_licenca"] = int.Parse(req.Consulta["cod_licenca"]), ["agencia"] = ag.Numero, ["tarifa"] = ag.Tarifa });
        }

        int api = caminho.IndexOf("/api/v1/");
        if (api >= 0)
            caminho = caminho.Substring(api + "/api/v1/".Length);
        else
            caminho = caminho.TrimStart('/');
        string[] p = caminho.Trim('/').Split('/');

        if (req.Cabecalhos["X-AUTH-PASS"] == null && p[0] != "arquivos")
            return Json(401, Erro(401, "Acesso não autorizado"));

        if (p[0] == "recebimentos")
            return Recebimentos(req, p);
        if (p[0] == "contadigital")
            return ContaDigitalRota(req, p);
        if (p[0] == "arquivos" && p.Length == 3)
            return Arquivo(p[1], p[2]);
        return Json(404, Erro(404, "Recurso não encontrado: " + caminho));
    }

    private Resposta Recebimentos(Requisicao req, string[] p)
    {
        if (p.Length == 1 && req.Metodo == "POST")
        {
            Dictionary<string, object> dados = Objeto(req.Corpo);
            if (string.IsNullOrEmpty(Texto(dados, "cnpj")) || string.IsNullOrEmpty(Texto(dados, "nome_empresa")))
                return Json(400, Erro(400, "CNPJ e nome da empresa são obrigatórios"));
            string credencial = Hex(), chave = Hex();
            Credenciais[credencial] = new Credencial { Chave = chave, Dados = dados };
            return Json(201, new Dictionary<string, object>
            {
                ["status"] = "201", ["msg"] = "Sucesso.", ["credencial"] = credencial, ["chave"] = chave,
                ["chave_webhook"] = Hex(), ["conta_virtual"] = Proximo().ToString()
            });
        }

        Credencial cred;
        if (!Credenciais.TryGetValue(p[1], out cred))
            return Json(404, Erro(404, "Credencial não encontrada"));
        bool chaveOk = req.Cabecalhos["X-CHAVE"] == cred.Chave;

        if (p.Length == 2)
        {
            if (!chaveOk)
                return Json(401, Erro(401, "Chave inválida"));
            if (req.Metodo == "GET")
            {
                var r = new Dictionary<string, object>(cred.Dados) { ["status"] = "200", ["credencial"] = p[1] };
                r["tarifa"] = Decimal(cred.Dados, "valor_taxa_boleto").ToString(CultureInfo.InvariantCulture);
                r["tarifa_pix"] = Decimal(cred.Dados, "valor_taxa_pix").ToString(CultureInfo.InvariantCulture);
                return Json(200, r);
            }
            if (req.Metodo == "PUT")
            {
                foreach (var kv in Objeto(req.Corpo))
                    cred.Dados[kv.Key] = kv.Value;
                return Json(200, Erro(200, "Credencial alterada"));
            }
        }

        if (p.Length >= 3 && p[2] == "transacoes")
        {
            if (p.Length == 3 && req.Metodo == "POST")
                return RegistraBoleto(req, p[1], cred);
            if (!chaveOk)
                return Json(401, Erro(401, "Chave inválida"));
            if (p.Length == 3 && req.Metodo == "GET")
                return ListaBoletos(req, p[1], cred);
            Dictionary<string, object> b;
            if (p.Length == 4 && req.Metodo == "GET")
            {
                b = cred.Boletos.FirstOrDefault(x => (string)x["id_unico"] == p[3]);
                return b == null ? Json(404, Erro(404, "Boleto não encontrado")) : Json(200, new[] { b });
            }
            if (p.Length == 4 && req.Metodo == "DELETE")
            {
                b = cred.Boletos.FirstOrDefault(x => (string)x["pedido_numero"] == p[3]);
                if (b == null)
                    return Json(404, Erro(404, "Boleto não encontrado"));
                if (b.ContainsKey("pago"))
                    return Json(400, Erro(400, "Boleto já pago não pode ser cancelado"));
                b["cancelado"] = "1";
                return Json(200, Erro(200, "Boleto cancelado."));
            }
        }
        return Json(404, Erro(404, "Recurso não encontrado"));
    }

    private Resposta RegistraBoleto(Requisicao req, string credencial, Credencial cred)
    {
        Dictionary<string, object> env = Objeto(req.Corpo);
        string pedido = Texto(env, "pedido_numero");
        DateTime venc;
        if (string.IsNullOrEmpty(pedido) || !DateTime.TryParseExact(Texto(env, "vencimento"), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out venc))
            return Json(400, Erro(400, "Número do pedido e vencimento (MM/dd/yyyy) são obrigatórios"));
        decimal valor = Decimal(env, "valor");
        if (valor <= 0)
            return Json(400, Erro(400, "Valor inválido"));

        // The same order number gives back the same boleto (registration is idempotent)
        Dictionary<string, object> b = cred.Boletos.FirstOrDefault(x => (string)x["pedido_numero"] == pedido && !x.ContainsKey("cancelado"));
        if (b == null)
        {
            int id = Proximo();
            string nosso = id.ToString().PadLeft(10, '0');
            string hash = Hex().Substring(0, 24);
            // The check digits of this line are not computed, and a fixed 0 stands where the
            // general digit goes. A FEBRABAN line digitável has every one of its check digits
            // computed.
            string linha = "30190.00009 " + nosso.Substring(0, 5) + "." + nosso.Substring(5) + " 0 " + ((int)(venc - new DateTime(1997, 10, 7)).TotalDays).ToString("0000") +
                           ((long)(valor * 100)).ToString().PadLeft(10, '0');
            b = new Dictionary<string, object>(env)
            {
                ["id_unico"] = id.ToString(), ["nossonumero"] = nosso, ["nosso_numero"] = id.ToString(), ["nossonumero_formatado"] = nosso + "-" + (id % 10),
                ["banco_numero"] = "301", ["carteira"] = "109", ["token_facilitador"] = Hex().Substring(0, 16), ["hash"] = hash,
                ["linkBoleto"] = Url + "arquivos/boleto/" + hash, ["linkGrupo"] = Url + "arquivos/grupo/" + hash, ["link_info"] = "https://pjbank.com.br/subadquirente/api/publico/boleto?i=" + hash,
                ["linhaDigitavel"] = linha, ["codigo_de_barras"] = linha.Replace(" ", "").Replace(".", ""),
                ["conta_beneficiario"] = "1234", ["agencia_beneficiario"] = "0001", ["cod_cedente"] = "1", ["cod_empresa"] = credencial.Substring(0, 8),
                ["qrcode"] = "00020101021226800014BR.GOV.BCB.PIX2558pix.pjbank.example/qr/" + hash + "5204000053039865802BR6304",
                ["data_vencimento"] = Texto(env, "vencimento")
            };
            cred.Boletos.Add(b);
        }
        var r = new Dictionary<string, object>(b) { ["status"] = "201", ["msg"] = "Sucesso." };
        r["vencimento"] = b["data_vencimento"];
        return Json(201, r);
    }

    private Resposta ListaBoletos(Requisicao req, string credencial, Credencial cred)
    {
        IEnumerable<Dictionary<string, object>> lista = cred.Boletos;
        if (req.Consulta["nosso_numero"] != null)
            lista = lista.Where(b => (string)b["nosso_numero"] == req.Consulta["nosso_numero"] || (string)b["nossonumero"] == req.Consulta["nosso_numero"]);
        if (req.Consulta["pago"] == "1")
        {
            DateTime ini = Data(req.Consulta["data_inicio"]) ?? DateTime.MinValue, fim = Data(req.Consulta["data_fim"]) ?? DateTime.MaxValue;
            lista = lista.Where(b => b.ContainsKey("pago") && Data((string)b["data_pagamento"]) >= ini && Data((string)b["data_pagamento"]) <= fim);
        }
        List<Dictionary<string, object>> itens = lista.ToList();
        if (req.Consulta["formato"] == "url")
        {
            // Report of the paid boletos as a file to download
            string arquivo = Hex().Substring(0, 20);
            var texto = new StringBuilder("Recebimentos pagos - credencial " + credencial + "\n");
            foreach (var b in itens)
                texto.Append(b["pedido_numero"] + ";" + b["nosso_numero"] + ";" + b["data_pagamento"] + ";" + b["valor_pago"] + ";" + b["valor_liquido"] + "\n");
            _arquivos[arquivo] = Pdf(texto.ToString());
            return Json(200, new Dictionary<string, object> { ["url"] = Url + "arquivos/relatorio/" + arquivo });
        }
        return Json(200, itens);
    }

    private readonly Dictionary<string, byte[]> _arquivos = new Dictionary<string, byte[]>();

    private Resposta Arquivo(string tipo, string id)
    {
        byte[] dados;
        if (tipo == "comprovante" && Pagamentos.ContainsKey(id) && Pagamentos[id].Status == "EFETIVADO")
        {
            Pagamento pg = Pagamentos[id];
            dados = Pdf("Comprovante de pagamento " + id + "\nFavorecido: " + Texto(pg.Dados, "nome_favorecido") + "\nValor: " + Texto(pg.Dados, "valor") +
                        "\nData: " + Texto(pg.Dados, "data_pagamento"));
        }
        else if (!_arquivos.TryGetValue(id, out dados))
            return Json(404, Erro(404, "Arquivo não encontrado"));
        return new Resposta { Status = 200, Tipo = "application/pdf", Corpo = dados };
    }

    private Resposta ContaDigitalRota(Requisicao req, string[] p)
    {
        if (p.Length == 1 && req.Metodo == "POST")
        {
            Dictionary<string, object> dados = Objeto(req.Corpo);
            if (string.IsNullOrEmpty(Texto(dados, "cnpj")) || string.IsNullOrEmpty(Texto(dados, "nome_empresa")))
                return Json(400, Erro(400, "CNPJ e nome da empresa são obrigatórios"));
            string credencial = Hex(), chave = Hex();
            ContasDigitais[credencial] = new ContaDigital { Chave = chave, Dados = dados };
            // Proximo() is evaluated first, so the digit is the last digit of the number just
            // taken. For example, 1007 gives "1007-7" rather than a computed check digit.
            ContasDigitais[credencial].Dados["conta"] = Proximo() + "-" + (_sequencia % 10);
            return Json(201, new Dictionary<string, object>
            {
                ["status"] = "201", ["msg"] = "Conta digital criada.", ["credencial"] = credencial, ["chave"] = chave, ["webhook_chave"] = Hex()
            });
        }

        ContaDigital conta;
        if (!ContasDigitais.TryGetValue(p[1], out conta))
            return Json(404, Erro(404, "Conta digital não encontrada"));

        if (p.Length >= 3 && p[2] == "contarendimento")
            return ContaRendimentoRota(req, p, conta);

        if (req.Cabecalhos["X-CHAVE"] != conta.Chave)
            return Json(401, Erro(401, "Chave inválida"));

        // The account counts as ativa as soon as any document has been posted, and the document is
        // never reviewed.
        if (p.Length == 2 && req.Metodo == "GET")
            return Json(200, new Dictionary<string, object>
            {
                ["banco"] = "301", ["agencia"] = Texto(conta.Dados, "agencia"), ["conta"] = Texto(conta.Dados, "conta"),
                ["status"] = conta.Documentos.Count > 0 ? "ativa" : "pendente_documentacao", ["nome_empresa"] = Texto(conta.Dados, "nome_empresa")
            });
        if (p.Length == 2 && req.Metodo == "PUT")
        {
            foreach (var kv in Objeto(req.Corpo))
                conta.Dados[kv.Key] = kv.Value;
            return Json(200, Erro(200, "Conta alterada."));
        }
        if (p.Length >= 3 && p[2] == "administradores")
        {
            if (p.Length == 3 && req.Metodo == "POST")
            {
                string email = Texto(Objeto(req.Corpo), "email");
                if (string.IsNullOrEmpty(email))
                    return Json(400, Erro(400, "E-mail obrigatório"));
                conta.Administradores[email] = "pendente";
                return Json(201, Erro(201, "Convite enviado para " + email));
            }
            string adm = p.Length == 4 ? p[3] : null;
            if (adm == null || !conta.Administradores.ContainsKey(adm))
                return req.Metodo == "GET" ? Json(200, new Dictionary<string, object>()) : Json(404, Erro(404, "Administrador não encontrado"));
            if (req.Metodo == "GET")
                return Json(200, new Dictionary<string, object> { ["email"] = adm, ["status"] = conta.Administradores[adm] });
            if (req.Metodo == "DELETE")
            {
                conta.Administradores.Remove(adm);
                return Json(200, Erro(200, "Administrador removido"));
            }
        }
        if (p.Length == 3 && p[2] == "documentos" && req.Metodo == "POST")
        {
            conta.Documentos.Add(Objeto(req.Corpo));
            return Json(201, Erro(201, "Documento recebido."));
        }
        if (p.Length == 3 && p[2] == "extratos" && req.Metodo == "GET")
        {
            var extrato = Pagamentos.Where(kv => kv.Value.Credencial == p[1] && kv.Value.Status == "EFETIVADO")
                .Select(kv => (object)new Dictionary<string, object>
                {
                    ["id_operacao"] = kv.Key, ["tipo_transacao"] = "pagamento", ["natureza_transacao"] = "D",
                    ["data_pagamento"] = Texto(kv.Value.Dados, "data_pagamento"), ["data_liquidacao"] = Texto(kv.Value.Dados, "data_pagamento"),
                    ["valor"] = Texto(kv.Value.Dados, "valor"), ["historico"] = Texto(kv.Value.Dados, "descricao"),
                    ["nome_favorecido"] = Texto(kv.Value.Dados, "nome_favorecido"), ["cnpj_favorecido"] = Texto(kv.Value.Dados, "cnpj_favorecido")
                }).ToList();
            return Json(200, new Dictionary<string, object> { ["saldo"] = conta.Saldo.ToString(CultureInfo.InvariantCulture), ["extrato"] = extrato });
        }
        if (p.Length >= 3 && p[2] == "transacoes")
            return PagamentosRota(req, p);
        return Json(404, Erro(404, "Recurso não encontrado"));
    }

    private Resposta PagamentosRota(Requisicao req, string[] p)
    {
        if (p.Length == 3 && req.Metodo == "POST")
        {
            Dictionary<string, object> env = Objeto(req.Corpo);
            var lote = env.ContainsKey("lote") ? ((System.Collections.ArrayList)env["lote"]).Cast<Dictionary<string, object>>().ToList() : new List<Dictionary<string, object>>();
            if (lote.Count == 0)
                return Json(400, Erro(400, "Lote vazio"));
            var ret = new List<object>();
            foreach (Dictionary<string, object> item in lote)
            {
                if (Decimal(item, "valor") <= 0)
                {
                    ret.Add(Erro(400, "Valor inválido"));
                    continue;
                }
                string id = Proximo().ToString();
                Pagamentos[id] = new Pagamento { Credencial = p[1], Dados = item };
                ret.Add(new Dictionary<string, object> { ["status"] = "201", ["msg"] = "Pagamento aguardando aprovação", ["id_operacao"] = id });
            }
            return Json(201, ret);
        }
        Pagamento pg;
        if (p.Length < 4 || !Pagamentos.TryGetValue(p[3], out pg) || pg.Credencial != p[1])
            return Json(404, Erro(404, "Pagamento não encontrado"));
        if (p.Length == 4 && req.Metodo == "GET")
            return Json(200, new Dictionary<string, object>
            {
                ["id_operacao"] = p[3], ["status_operacao"] = pg.Status,
                ["msg"] = pg.Status == "EFETIVADO" ? "Pagamento efetivado" : "Pagamento aguardando aprovação", ["detalhes"] = Texto(pg.Dados, "descricao")
            });
        if (p.Length == 4 && req.Metodo == "DELETE")
        {
            if (pg.Status == "EFETIVADO")
                return Json(400, Erro(400, "Pagamento já efetivado"));
            pg.Status = "CANCELADO";
            return Json(200, Erro(200, "Pagamento cancelado"));
        }
        if (p.Length == 5 && p[4] == "documentos" && req.Metodo == "POST")
        {
            pg.Documentos.Add(Objeto(req.Corpo));
            return Json(201, Erro(201, "Documento anexado"));
        }
        if (p.Length == 5 && p[4] == "documentos" && req.Metodo == "GET")
        {
            var docs = new List<object>();
            if (pg.Status == "EFETIVADO")
                docs.Add(new Dictionary<string, object> { ["arquivo"] = p[3], ["nome"] = "comprovante_" + p[3] + ".pdf", ["tipo"] = "COMPROVANTE", ["imagem"] = Url + "arquivos/comprovante/" + p[3] });
            if (req.Consulta["todos"] == "1")
                for (int i = 0; i < pg.Documentos.Count; i++)
                {
                    string id = p[3] + "-" + (i + 1);
                    _arquivos[id] = Convert.FromBase64String(Texto(pg.Documentos[i], "arquivo"));
                    docs.Add(new Dictionary<string, object> { ["arquivo"] = (i + 1).ToString(), ["nome"] = Texto(pg.Documentos[i], "nome"), ["tipo"] = "DOCUMENTO", ["imagem"] = Url + "arquivos/documento/" + id });
                }
            return Json(200, docs);
        }
        return Json(404, Erro(404, "Recurso não encontrado"));
    }

    private Resposta ContaRendimentoRota(Requisicao req, string[] p, ContaDigital conta)
    {
        if (p.Length == 3 && req.Metodo == "POST")
        {
            Dictionary<string, object> dados = Objeto(req.Corpo);
            if (string.IsNullOrEmpty(Texto(dados, "documento")))
                return Json(400, Erro(400, "Documento obrigatório"));
            string credencial = Hex();
            ContasRendimento[credencial] = new ContaRendimento { ContaDigital = p[1], Chave = Hex(), Dados = dados };
            return Json(201, new Dictionary<string, object> { ["credencial"] = credencial, ["chave"] = ContasRendimento[credencial].Chave });
        }
        ContaRendimento cr;
        if (p.Length < 4 || !ContasRendimento.TryGetValue(p[3], out cr) || cr.ContaDigital != p[1] || cr.Encerrada)
            return Json(404, Erro(404, "Conta rendimento não encontrada"));
        if (p.Length == 4 && req.Metodo == "GET")
            return Json(200, new Dictionary<string, object> { ["Saldo"] = cr.Saldo, ["RendimentoNoPeriodo"] = 0m });
        if (p.Length == 4 && req.Metodo == "DELETE")
        {
            if (cr.Saldo != 0)
                return Json(400, Erro(400, "Conta rendimento com saldo não pode ser encerrada"));
            cr.Encerrada = true;
            return Json(200, Erro(200, "Conta rendimento encerrada"));
        }
        if (p.Length == 5 && (p[4] == "aportes" || p[4] == "resgates") && req.Metodo == "POST")
        {
            decimal valor = Decimal(Objeto(req.Corpo), "valor");
            if (valor <= 0 || (p[4] == "aportes" ? conta.Saldo : cr.Saldo) < valor)
                return Json(400, Erro(400, "Saldo insuficiente"));
            decimal sinal = p[4] == "aportes" ? 1 : -1;
            cr.Saldo += sinal * valor;
            conta.Saldo -= sinal * valor;
            return Json(201, new Dictionary<string, object> { ["IdOperacao"] = Proximo().ToString() });
        }
        return Json(404, Erro(404, "Recurso não encontrado"));
    }

    #endregion

    #region Auxiliares

    private int Proximo() { return ++_sequencia; }

    private static string Hex() { return Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N").Substring(0, 8); }

    private Dictionary<string, object> Objeto(string json)
    {
        return string.IsNullOrWhiteSpace(json) ? new Dictionary<string, object>() : _json.Deserialize<Dictionary<string, object>>(json);
    }

    private static string Texto(Dictionary<string, object> d, string chave)
    {
        object v;
        return d != null && d.TryGetValue(chave, out v) && v != null ? Convert.ToString(v, CultureInfo.InvariantCulture) : null;
    }

    private static decimal Decimal(Dictionary<string, object> d, string chave)
    {
        decimal v;
        return decimal.TryParse(Texto(d, chave), NumberStyles.Any, CultureInfo.InvariantCulture, out v) ? v : 0;
    }

    private static DateTime? Data(string texto)
    {
        DateTime d;
        return DateTime.TryParseExact(texto, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : (DateTime?)null;
    }

    private static Dictionary<string, object> Erro(int status, string msg)
    {
        return new Dictionary<string, object> { ["status"] = status.ToString(), ["msg"] = msg };
    }

    private Resposta Json(int status, object corpo)
    {
        return new Resposta { Status = status, Corpo = Encoding.UTF8.GetBytes(_json.Serialize(corpo)) };
    }

    /// <summary>A one-page PDF with the lines of text given.</summary>
    private static byte[] Pdf(string texto)
    {
        var conteudo = new StringBuilder("BT /F1 10 Tf 40 800 Td 12 TL\n");
        foreach (string l in texto.Split('\n'))
            conteudo.Append("(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '\n");
        conteudo.Append("ET");
        string c = conteudo.ToString();
        var objs = new[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
            "<< /Length " + Encoding.GetEncoding(28591).GetByteCount(c) + " >>\nstream\n" + c + "\nendstream",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
        };
        var pdf = new StringBuilder("%PDF-1.4\n");
        var pos = new List<int>();
        for (int i = 0; i < objs.Length; i++)
        {
            pos.Add(Encoding.GetEncoding(28591).GetByteCount(pdf.ToString()));
            pdf.Append((i + 1) + " 0 obj\n" + objs[i] + "\nendobj\n");
        }
        int xref = Encoding.GetEncoding(28591).GetByteCount(pdf.ToString());
        pdf.Append("xref\n0 " + (objs.Length + 1) + "\n0000000000 65535 f \n");
        foreach (int p in pos)
            pdf.Append(p.ToString("0000000000") + " 00000 n \n");
        pdf.Append("trailer\n<< /Size " + (objs.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
        return Encoding.GetEncoding(28591).GetBytes(pdf.ToString());
    }

    #endregion

    public void Dispose()
    {
        try { _listener.Stop(); _listener.Close(); } catch { }
    }
}
