// Stand-in for the EFD-Reinf services of Receita Federal (REST reception/query of layout 2.01.02,
// SOAP RecepcaoLoteReinf / ConsultasReinf of the 1.x layouts) and for the product's own storage
// service wsReinf.asmx. An HttpListener on 127.0.0.1, started by the tests. It answers in the
// protocol from what it receives: each event of a batch has its signature checked and gets a
// receipt; a closing event (R-2099 / R-4099) gets the totals of the events received for its period.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading;
using System.Xml;

namespace servers
{
    public partial class ReinfServidor : IDisposable
    {
        private const string NsSoap = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string NsSped = "http://sped.fazenda.gov.br/";
        private const string NsTempuri = "http://tempuri.org/";
        private const string NsSchemas = "http://www.reinf.esocial.gov.br/schemas/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;
        private readonly object _trava = new object();
        private int _sequencia;

        /// <summary>Lotes recebidos pelo serviço REST, por protocolo.</summary>
        private readonly Dictionary<string, List<EventoRecebido>> _lotes = new Dictionary<string, List<EventoRecebido>>();
        /// <summary>Fechamentos (R-2099) recebidos pelo serviço SOAP, por protocolo.</summary>
        private readonly Dictionary<string, EventoRecebido> _fechamentos = new Dictionary<string, EventoRecebido>();

        /// <summary>Todos os eventos aceitos, na ordem em que chegaram.</summary>
        public List<EventoRecebido> Eventos { get; } = new List<EventoRecebido>();

        /// <summary>Pasta onde o wsReinf.asmx grava os arquivos (RE_CAMINHO_ARQUIVOS do web service).</summary>
        public string PastaArquivos { get; set; }

        /// <summary>Endereço base, terminado em "/".</summary>
        public string Url { get; }

        public class EventoRecebido
        {
            public string Id;
            public string Tipo;          // nome do elemento do evento (evtServTom, evtFechaEvPer ...)
            public string NrInsc;
            public string PerApur;
            public bool AssinaturaValida;
            public string Recibo;
            public XmlElement Reinf;
        }

        public ReinfServidor(string pastaArquivos)
        {
            PastaArquivos = pastaArquivos;
            int porta = ServidorHttp.PortaLivre();
            Url = "http://127.0.0.1:" + porta + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _thread = new Thread(Atender) { IsBackground = true };
            _thread.Start();
        }

        public void Dispose()
        {
            try { _listener.Stop(); _listener.Close(); } catch { }
        }

        private void Atender()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); } catch { return; }
                try { Responder(ctx); }
                catch (Exception ex)
                {
                    try { Escrever(ctx, 500, "text/plain", ex.Message); } catch { }
                }
            }
        }

        private static void Escrever(HttpListenerContext ctx, int status, string tipo, string corpo)
        {
            byte[] b = Encoding.UTF8.GetBytes(corpo);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = tipo + "; charset=utf-8";
            ctx.Response.ContentLength64 = b.Length;
            ctx.Response.OutputStream.Write(b, 0, b.Length);
            ctx.Response.OutputStream.Close();
        }

        private void Responder(HttpListenerContext ctx)
        {
            string caminho = ctx.Request.Url.AbsolutePath.ToLowerInvariant();
            string corpo = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();

            if (ctx.Request.HttpMethod == "GET" && caminho.EndsWith("wsreinf.asmx"))
            {
                Escrever(ctx, 200, "text/html", "<html><body>wsReinf</body></html>");
            }
            else if (ctx.Request.HttpMethod == "POST" && caminho.EndsWith("/recepcao/lotes"))
            {
                var doc = new XmlDocument { PreserveWhitespace = true };
                doc.LoadXml(corpo);
                Escrever(ctx, 201, "application/xml", ReceberLoteAssincrono(doc));
            }
            else if (ctx.Request.HttpMethod == "GET" && caminho.Contains("/consulta/lotes/"))
            {
                string protocolo = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath.Substring(ctx.Request.Url.AbsolutePath.LastIndexOf('/') + 1));
                List<EventoRecebido> lote;
                lock (_trava) { _lotes.TryGetValue(protocolo, out lote); }
                if (lote == null)
                    Escrever(ctx, 404, "application/xml", "<erro>Protocolo " + protocolo + " não encontrado</erro>");
                else
                    Escrever(ctx, 200, "application/xml", ConsultarLote(lote));
            }
            else if (ctx.Request.HttpMethod == "POST")
            {
                var env = new XmlDocument { PreserveWhitespace = true };
                env.LoadXml(corpo);
                var ns = new XmlNamespaceManager(env.NameTable);
                ns.AddNamespace("s", NsSoap);
                XmlElement operacao = (XmlElement)env.SelectSingleNode("/s:Envelope/s:Body/*", ns);
                string resposta;
                try
                {
                    resposta = Soap(operacao);
                }
                catch (Exception ex)
                {
                    Escrever(ctx, 500, "text/xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + NsSoap + "\"><soap:Body><soap:Fault><faultcode>soap:Server</faultcode><faultstring>"
                        + System.Security.SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>");
                    return;
                }
                Escrever(ctx, 200, "text/xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + NsSoap + "\"><soap:Body>"
                    + "<" + operacao.LocalName + "Response xmlns=\"" + operacao.NamespaceURI + "\">" + resposta + "</" + operacao.LocalName + "Response></soap:Body></soap:Envelope>");
            }
            else
            {
                Escrever(ctx, 404, "text/plain", "não encontrado");
            }
        }

        #region Eventos

        private static XmlElement Filho(XmlNode no, string nome)
        {
            return no == null ? null : no.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == nome);
        }

        private static string Texto(XmlNode no, params string[] caminho)
        {
            foreach (var c in caminho) no = Filho(no, c);
            return no == null ? null : no.InnerText;
        }

        private static decimal Valor(string v)
        {
            decimal d;
            return decimal.TryParse((v ?? "").Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        /// <summary>Valor no formato do leiaute: vírgula decimal, como nos eventos recebidos.</summary>
        private static string Formata(decimal d)
        {
            return d.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", ",");
        }

        /// <summary>Lê o evento (elemento Reinf assinado), confere a assinatura e dá o recibo.</summary>
        private EventoRecebido Receber(string id, XmlElement reinf)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.AppendChild(doc.ImportNode(reinf, true));
            XmlElement evt = doc.DocumentElement.ChildNodes.OfType<XmlElement>().First(e => e.LocalName != "Signature");
            XmlElement assinatura = doc.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == "Signature");
            bool valida = false;
            if (assinatura != null)
            {
                var signed = new SignedXml(doc);
                signed.LoadXml(assinatura);
                // The signature is checked with SignedXml.CheckSignature() against the key carried
                // in the signature's own KeyInfo, so any self-made key that matches passes. The
                // Receita Federal service also requires the signing certificate to be a valid
                // ICP-Brasil certificate, and this stub does not check the certificate's chain,
                // validity or issuer.
                try { valida = signed.CheckSignature(); } catch { valida = false; }
            }
            var ev = new EventoRecebido
            {
                Id = id ?? evt.GetAttribute("id"),
                Tipo = evt.LocalName,
                NrInsc = Texto(evt, "ideContri", "nrInsc"),
                PerApur = Texto(evt, "ideEvento", "perApur") ?? Texto(evt, "infoExclusao", "perApur"),
                AssinaturaValida = valida,
                Reinf = doc.DocumentElement
            };
            lock (_trava)
            {
                if (valida)
                {
                    _sequencia++;
                    ev.Recibo = _sequencia + "-" + ev.Tipo.Substring(3).ToUpperInvariant() + "-" + (ev.PerApur ?? DateTime.Now.ToString("yyyy-MM")) + "-" + (ev.NrInsc ?? "");
                }
                Eventos.Add(ev);
            }
            return ev;
        }

        /// <summary>Prestadores (R-2010) recebidos do contribuinte no período: base e retenção somadas.</summary>
        private string TotaisServicosTomados(EventoRecebido fechamento, string nsTotal)
        {
            var sb = new StringBuilder();
            List<EventoRecebido> servicos;
            lock (_trava) { servicos = Eventos.Where(e => e.AssinaturaValida && e.Tipo == "evtServTom" && e.NrInsc == fechamento.NrInsc && e.PerApur == fechamento.PerApur).ToList(); }
            foreach (var g in servicos.Select(e => Filho(Filho(Filho(Filho(e.Reinf, "evtServTom"), "infoServTom"), "ideEstabObra"), "idePrestServ"))
                                     .Where(p => p != null).GroupBy(p => Texto(p, "cnpjPrestador")))
            {
                sb.Append("<RTom><cnpjPrestador>" + g.Key + "</cnpjPrestador>"
                    + "<vlrTotalBaseRet>" + Formata(g.Sum(p => Valor(Texto(p, "vlrTotalBaseRet")))) + "</vlrTotalBaseRet>"
                    + "<infoCRTom><CRTom>116201</CRTom>"
                    + "<" + (nsTotal == null ? "vlrCRTom" : "VlrCRTom") + ">" + Formata(g.Sum(p => Valor(Texto(p, "vlrTotalRetPrinc")))) + "</" + (nsTotal == null ? "vlrCRTom" : "VlrCRTom") + ">"
                    + "<" + (nsTotal == null ? "vlrCRTomSusp" : "VlrCRTomSusp") + ">" + Formata(g.Sum(p => Valor(Texto(p, "vlrTotalNRetPrinc")))) + "</" + (nsTotal == null ? "vlrCRTomSusp" : "VlrCRTomSusp") + ">"
                    + "</infoCRTom></RTom>");
            }
            return sb.ToString();
        }

        /// <summary>Retenções (R-4010 / R-4020) recebidas do contribuinte no período, por natureza de rendimento.</summary>
        private string TotaisRetencoes(EventoRecebido fechamento)
        {
            var linhas = new List<Tuple<string, string, decimal>>();
            lock (_trava)
            {
                foreach (var e in Eventos.Where(x => x.AssinaturaValida && (x.Tipo == "evtRetPF" || x.Tipo == "evtRetPJ") && x.NrInsc == fechamento.NrInsc && x.PerApur == fechamento.PerApur))
                {
                    XmlElement benef = Filho(Filho(Filho(e.Reinf, e.Tipo), "ideEstab"), "ideBenef");
                    if (benef == null) continue;
                    foreach (var pgto in benef.ChildNodes.OfType<XmlElement>().Where(n => n.LocalName == "idePgto"))
                        foreach (var info in pgto.ChildNodes.OfType<XmlElement>().Where(n => n.LocalName == "infoPgto"))
                            linhas.Add(Tuple.Create(e.Tipo == "evtRetPF" ? "0561" : "1708", Texto(pgto, "natRend"),
                                Valor(e.Tipo == "evtRetPF" ? Texto(info, "vlrIR") : Texto(info, "retencoes", "vlrIR"))));
                }
            }
            var men = new StringBuilder();
            var tot = new StringBuilder();
            foreach (var g in linhas.GroupBy(l => new { CR = l.Item1, l.Item2 }))
            {
                men.Append("<totApurMen><CRMen>" + g.Key.CR + "</CRMen><vlrCRMenInf>" + Formata(g.Sum(l => l.Item3)) + "</vlrCRMenInf><vlrCRMenDCTF>" + Formata(g.Sum(l => l.Item3))
                    + "</vlrCRMenDCTF><natRend>" + g.Key.Item2 + "</natRend></totApurMen>");
            }
            foreach (var g in linhas.GroupBy(l => l.Item1))
            {
                tot.Append("<totApurMen><CRMen>" + g.Key + "</CRMen><vlrCRMenDCTF>" + Formata(g.Sum(l => l.Item3)) + "</vlrCRMenDCTF></totApurMen>");
            }
            return "<infoCR_CNR>" + men + "</infoCR_CNR><infoTotalCR>" + tot + "</infoTotalCR>";
        }

        /// <summary>Retorno de um evento processado (leiaute 2.01.02).</summary>
        private string RetornoEvento(EventoRecebido ev)
        {
            string status = ev.AssinaturaValida
                ? "<ideStatus><cdRetorno>0</cdRetorno><descRetorno>SUCESSO</descRetorno></ideStatus>"
                : "<ideStatus><cdRetorno>1</cdRetorno><descRetorno>ERRO</descRetorno><regOcorrs><tpOcorr>1</tpOcorr><codResp>MS0030</codResp><dscResp>A assinatura digital do evento é inválida.</dscResp></regOcorrs></ideStatus>";
            string infoRecEv = "<infoRecEv><nrProtEntr>" + ev.Id + "</nrProtEntr>" + (ev.Recibo != null ? "<nrRecArqBase>" + ev.Recibo + "</nrRecArqBase>" : "") + "</infoRecEv>";
            string ideContri = "<ideContri><tpInsc>1</tpInsc><nrInsc>" + ev.NrInsc + "</nrInsc></ideContri>";
            if (ev.Tipo == "evtFech")
            {
                return "<Reinf xmlns=\"" + NsSchemas + "evtRetCons/v2_01_02\"><evtRetCons id=\"" + ev.Id + "\"><ideEvento><perApur>" + ev.PerApur + "</perApur></ideEvento>" + ideContri
                    + "<ideRecRetorno>" + status + "</ideRecRetorno>" + infoRecEv + (ev.AssinaturaValida ? TotaisRetencoes(ev) : "") + "</evtRetCons></Reinf>";
            }
            return "<Reinf xmlns=\"" + NsSchemas + "evtTotalContrib/v2_01_02\"><evtTotalContrib id=\"" + ev.Id + "\"><ideEvento><perApur>" + ev.PerApur + "</perApur></ideEvento>" + ideContri
                + "<ideRecRetorno>" + status + "</ideRecRetorno>" + infoRecEv
                + "<infoTotalContrib>" + (ev.Tipo == "evtFechaEvPer" && ev.AssinaturaValida ? TotaisServicosTomados(ev, null) : "") + "</infoTotalContrib></evtTotalContrib></Reinf>";
        }

        #endregion

        #region REST (2.01.02)

        private string ReceberLoteAssincrono(XmlDocument doc)
        {
            var lote = new List<EventoRecebido>();
            XmlElement envio = Filho(doc.DocumentElement, "envioLoteEventos");
            XmlElement ideContribuinte = Filho(envio, "ideContribuinte");
            foreach (XmlElement evento in Filho(envio, "eventos").ChildNodes.OfType<XmlElement>())
            {
                XmlElement reinf = evento.ChildNodes.OfType<XmlElement>().First();
                lote.Add(Receber(evento.GetAttribute("Id"), reinf));
            }
            string protocolo;
            lock (_trava)
            {
                protocolo = "2." + DateTime.Now.ToString("yyyyMM") + "." + (_lotes.Count + 1).ToString("D8");
                _lotes[protocolo] = lote;
            }
            return "<Reinf xmlns=\"" + NsSchemas + "retornoLoteEventosAssincrono/v1_00_00\"><retornoLoteEventosAssincrono>"
                + "<ideContribuinte><tpInsc>" + Texto(ideContribuinte, "tpInsc") + "</tpInsc><nrInsc>" + Texto(ideContribuinte, "nrInsc") + "</nrInsc></ideContribuinte>"
                + "<status><cdResposta>1</cdResposta><descResposta>Lote recebido com sucesso.</descResposta></status>"
                + "<dadosRecepcaoLote><dhRecepcao>" + DateTime.Now.ToString("s") + "</dhRecepcao><protocoloEnvio>" + protocolo + "</protocoloEnvio></dadosRecepcaoLote>"
                + "</retornoLoteEventosAssincrono></Reinf>";
        }

        private string ConsultarLote(List<EventoRecebido> lote)
        {
            // The Receita Federal REST service processes a lote asynchronously, so a query can
            // still answer that the lote is being processed. In this stub the events were already
            // processed when the lote arrived, so a query always answers the final state: code 2
            // when every signature was valid, 3 otherwise.
            bool erro = lote.Any(e => !e.AssinaturaValida);
            var sb = new StringBuilder();
            foreach (var ev in lote)
            {
                sb.Append("<evento Id=\"" + ev.Id + "\"><retornoEvento>" + RetornoEvento(ev) + "</retornoEvento></evento>");
            }
            return "<Reinf xmlns=\"" + NsSchemas + "retornoLoteEventosAssincrono/v1_00_00\"><retornoLoteEventosAssincrono>"
                + "<status><cdResposta>" + (erro ? "3" : "2") + "</cdResposta><descResposta>" + (erro ? "Lote processado com pendências." : "Lote processado com sucesso.") + "</descResposta></status>"
                + "<retornoEventos>" + sb + "</retornoEventos></retornoLoteEventosAssincrono></Reinf>";
        }

        #endregion

        #region SOAP (1.x e wsReinf)

        private string Soap(XmlElement operacao)
        {
            switch (operacao.LocalName)
            {
                case "ReceberLoteEventos":
                    return "<ReceberLoteEventosResult>" + ReceberLoteEventos(Filho(operacao, "loteEventos").ChildNodes.OfType<XmlElement>().First()) + "</ReceberLoteEventosResult>";
                case "ConsultaResultadoFechamento2099":
                    return "<ConsultaResultadoFechamento2099Result>" + ConsultaFechamento(Texto(operacao, "numeroProtocoloFechamento")) + "</ConsultaResultadoFechamento2099Result>";
                case "VerificaAcesso":
                    if (string.IsNullOrEmpty(PastaArquivos) || !Directory.Exists(PastaArquivos))
                        throw new Exception("Caminho dos arquivos em disco não encontrado.");
                    return "";
                case "Grava_Arquivo":
                    {
                        string arquivo = CaminhoArquivo(operacao);
                        Directory.CreateDirectory(Path.GetDirectoryName(arquivo));
                        File.WriteAllText(arquivo, Filho(operacao, "arquivo").InnerXml, Encoding.UTF8);
                        return "";
                    }
                case "Retorna_Arquivo":
                    {
                        string arquivo = CaminhoArquivo(operacao);
                        if (!File.Exists(arquivo)) throw new Exception("Arquivo não encontrado no caminho informado.");
                        return "<Retorna_ArquivoResult>" + File.ReadAllText(arquivo, Encoding.UTF8) + "</Retorna_ArquivoResult>";
                    }
            }
            throw new Exception("Operação " + operacao.LocalName + " não existe neste serviço.");
        }

        /// <summary>Mesmo caminho do armazenamento em disco do Reinf: ambiente\inscrição\ano\etapa\evento\operação\id.xml</summary>
        private string CaminhoArquivo(XmlElement operacao)
        {
            string oper = "";
            switch ((char)int.Parse(Texto(operacao, "operacao")))
            {
                case 'I': oper = "insercao"; break;
                case 'U': oper = "alteracao"; break;
                case 'D': oper = "exclusao"; break;
            }
            return Path.Combine(PastaArquivos, Texto(operacao, "ambiente") == "1" ? "producao" : "testes", Texto(operacao, "nroInscricao"), Texto(operacao, "ano"),
                Texto(operacao, "etapa").ToLowerInvariant(), Texto(operacao, "evento").ToLowerInvariant(), oper, Texto(operacao, "idEnvio").ToLowerInvariant() + ".xml");
        }

        private string ReceberLoteEventos(XmlElement reinfLote)
        {
            string versao = reinfLote.NamespaceURI.Substring(reinfLote.NamespaceURI.LastIndexOf('/') + 1);
            var sb = new StringBuilder();
            foreach (XmlElement evento in Filho(reinfLote, "loteEventos").ChildNodes.OfType<XmlElement>())
            {
                var ev = Receber(evento.GetAttribute("id"), evento.ChildNodes.OfType<XmlElement>().First());
                string retorno;
                if (!ev.AssinaturaValida)
                    retorno = "<ideRecRetorno><ideStatus><cdRetorno>1</cdRetorno><descRetorno>ERRO</descRetorno><regOcorrs><tpOcorr>1</tpOcorr><codResp>MS0030</codResp><dscResp>A assinatura digital do evento é inválida.</dscResp></regOcorrs></ideStatus></ideRecRetorno>";
                else if (ev.Tipo == "evtFechaEvPer")
                {
                    // Fechamento: protocolo de entrega para consulta posterior do resultado
                    lock (_trava) { _fechamentos[ev.Id] = ev; }
                    // The SOAP reception here leaves only the closing event "EM PROCESSAMENTO".
                    // Every other event is answered at once, with SUCESSO or the signature error,
                    // and no other check of the event's content is made.
                    retorno = "<ideRecRetorno><ideStatus><cdRetorno>2</cdRetorno><descRetorno>EM PROCESSAMENTO</descRetorno></ideStatus></ideRecRetorno><infoRecEv><nrProtEntr>" + ev.Id + "</nrProtEntr></infoRecEv>";
                }
                else
                    retorno = "<ideRecRetorno><ideStatus><cdRetorno>0</cdRetorno><descRetorno>SUCESSO</descRetorno></ideStatus></ideRecRetorno><infoRecEv><nrRecArqBase>" + ev.Recibo + "</nrRecArqBase></infoRecEv>";
                sb.Append("<evento id=\"" + ev.Id + "\"><Reinf xmlns=\"" + NsSchemas + "evtTotal/" + versao + "\"><evtTotal id=\"" + ev.Id + "\">" + retorno + "</evtTotal></Reinf></evento>");
            }
            return "<Reinf xmlns=\"" + NsSchemas + "retornoLoteEventos/" + versao + "\"><retornoLoteEventos><status><cdStatus>0</cdStatus></status><retornoEventos>" + sb + "</retornoEventos></retornoLoteEventos></Reinf>";
        }

        private string ConsultaFechamento(string protocolo)
        {
            EventoRecebido ev;
            lock (_trava) { _fechamentos.TryGetValue(protocolo ?? "", out ev); }
            if (ev == null) throw new Exception("Protocolo " + protocolo + " não encontrado.");
            string versao = ev.Reinf.NamespaceURI.Substring(ev.Reinf.NamespaceURI.LastIndexOf('/') + 1);
            return "<Reinf xmlns=\"" + NsSchemas + "retornoTotalizadorContribuinte/" + versao + "\"><evtTotalContrib id=\"" + ev.Id + "\">"
                + "<ideRecRetorno><ideStatus><cdRetorno>0</cdRetorno><descRetorno>SUCESSO</descRetorno></ideStatus></ideRecRetorno>"
                + "<infoTotalContrib><nrRecArqBase>" + ev.Recibo + "</nrRecArqBase>" + TotaisServicosTomados(ev, versao) + "</infoTotalContrib></evtTotalContrib></Reinf>";
        }

        #endregion
    }
}
