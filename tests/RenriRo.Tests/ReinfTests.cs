/*
 * Exercises the EFD-Reinf module against AmbienteReinf. That environment records SQL commands,
 * answers them with registered tables, and runs a receiving server whose Eventos list holds the
 * events it got. Sending goes through Enviar, which prepares a process, names the element to sign
 * from Tags and asserts acceptance. The consultation, licence, file-control, communication and
 * queue tests reuse the same environment. Global.verReinfTestes and Global.ControleArquivos are
 * static and set by the tests, so the class sits in a collection that never runs in parallel.
 * Amounts reach the XML and the totalizer commands with a dot decimal even when the input uses
 * pt-BR commas.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Xml;
using RenriRo;
using Xunit;

namespace RenriRo.Tests
{
    /// <summary>The EFD-Reinf module, through the SQL Server stand-in and the Reinf stand-in.</summary>
    [Collection("Reinf")]
    public class ReinfTests
    {
        /// <summary>
        /// Maps an event number to the element that gets signed. Enviar looks the event up here, so
        /// any event other than 2010 or 2099 throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<int, string> Tags = new Dictionary<int, string> { { 2010, "evtServTom" }, { 2099, "evtFechaEvPer" } };

        /// <summary>
        /// Sends one prepared process through Envio and fails the test unless it came back without
        /// an exception and accepted. The acceptance message lists the certificate, failure and
        /// web-service flags to show which stage refused it. The ref flags start false and are not
        /// read afterwards.
        /// </summary>
        private static ProcessosEntidade Enviar(AmbienteReinf amb, int id, int evento)
        {
            var processo = amb.Processo(id, evento, null);
            processo.Tag_Assinar = Tags[evento];
            bool falha = false, erroChaves = false, interromper = false;
            using (var envio = new Envio(Ambiente.Testes, new PriveLin.InfoCertificado()))
            {
                envio.Processamento(processo, ref falha, ref erroChaves, ref interromper);
            }
            Assert.False(processo.Exception, processo.Exception_Msg);
            Assert.True(processo.Retorno_Envio_Aceito == true, "certificado: " + processo.Erro_Certificado + ", falha: " + processo.Tem_Falha + ", web service: " + processo.Erro_WebService);
            return processo;
        }

        /// <summary>pt-BR na thread do teste, desfeito no fim.</summary>
        private sealed class CulturaPtBr : IDisposable
        {
            /// <summary>
            /// The field initializer runs before the constructor body, so the previous culture is
            /// captured before pt-BR replaces it.
            /// </summary>
            private readonly System.Globalization.CultureInfo _antes = System.Threading.Thread.CurrentThread.CurrentCulture;
            public CulturaPtBr() { System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("pt-BR"); }
            public void Dispose() { System.Threading.Thread.CurrentThread.CurrentCulture = _antes; }
        }

        /// <summary>
        /// Checks the signature inside a received event against the test certificate's public key.
        /// The element is copied into a new document that preserves whitespace, because any change
        /// to the signed text breaks the digest. Passing true checks only the signature value, not
        /// the certificate chain. An event with no Signature element gives a null element, and
        /// LoadXml throws.
        /// </summary>
        private static bool AssinaturaConfere(XmlElement reinf, System.Security.Cryptography.X509Certificates.X509Certificate2 cert)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(reinf.OuterXml);
            var signed = new SignedXml(doc);
            signed.LoadXml((XmlElement)doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
            return signed.CheckSignature(cert, true);
        }

        [Theory]
        [InlineData("2.01.02")]
        [InlineData("2.1")]
        [InlineData("1.5")]
        [InlineData("1.4")]
        public void Envio_monta_assina_e_envia_os_eventos_de_cada_versao(string versao)
        {
            using (var amb = new AmbienteReinf())
            {
                // The version is static, set before any send, and stays in place for whatever runs
                // next.
                Global.verReinfTestes = versao;

                // Base 1500.00 and retained 165.00; the retained value must reach vlrTotalRetPrinc
                // unchanged.
                amb.ApuracaoR2010("2024-03", "44555666000177", "1500.00", "165.00");
                var r2010 = Enviar(amb, 1, 2010);
                var servTom = amb.Servidor.Eventos.Last();
                Assert.Equal("evtServTom", servTom.Tipo);
                Assert.Contains("<cnpjPrestador>44555666000177</cnpjPrestador>", servTom.Reinf.OuterXml);
                Assert.Contains("<vlrTotalRetPrinc>165.00</vlrTotalRetPrinc>", servTom.Reinf.OuterXml);
                Assert.Contains("<perApur>2024-03</perApur>", servTom.Reinf.OuterXml);
                Assert.True(AssinaturaConfere(servTom.Reinf, amb.Certificado));
                // With 2.01.02 the send returns a protocol to consult later; with the other
                // versions the receipt comes back at once and must match the one the server
                // issued.
                if (versao == "2.01.02")
                    Assert.False(string.IsNullOrEmpty(r2010.Protocolo));
                else
                    Assert.Equal(servTom.Recibo, r2010.Recibo);

                amb.ApuracaoR2099("2024-03", "MARIA DA SILVA");
                var r2099 = Enviar(amb, 2, 2099);
                var fecha = amb.Servidor.Eventos.Last();
                Assert.Equal("evtFechaEvPer", fecha.Tipo);
                Assert.Contains("<nmResp>MARIA DA SILVA</nmResp>", fecha.Reinf.OuterXml);
                Assert.True(AssinaturaConfere(fecha.Reinf, amb.Certificado));
                // The closing event returns a protocol in every version.
                Assert.False(string.IsNullOrEmpty(r2099.Protocolo));

                // O XML enviado foi guardado no armazenamento (disco) antes do envio
                Assert.Contains(Directory.GetFiles(amb.PastaArquivos, "*", SearchOption.AllDirectories), f => f.ToLower().Contains(r2010.Id_Envio.ToLower()));
            }
        }

        [Theory]
        [InlineData("2.01.02")]
        [InlineData("1.5")]
        public void Consulta_le_o_recibo_e_grava_os_totalizadores_do_fechamento(string versao)
        {
            // Como o produto roda: em pt-BR, com os valores do leiaute em vírgula decimal
            using (new CulturaPtBr())
            using (var amb = new AmbienteReinf())
            {
                Global.verReinfTestes = versao;
                // Amounts are written with commas, as pt-BR input: two sends for the same CNPJ, of
                // 1000,00 with 110,00 and of 500,00 with 55,00.
                amb.ApuracaoR2010("2024-04", "44555666000177", "1000,00", "110,00");
                Enviar(amb, 1, 2010);
                amb.ApuracaoR2010("2024-04", "44555666000177", "500,00", "55,00");
                Enviar(amb, 2, 2010);
                amb.ApuracaoR2099("2024-04", "MARIA DA SILVA");
                var r2099 = Enviar(amb, 3, 2099);

                bool falha = false, erroChaves = false, interromper = false;
                using (var consulta = new Retorno_Processamento(Ambiente.Testes, new PriveLin.InfoCertificado()))
                {
                    // Consulting the closing event's protocol must fetch its receipt and write the
                    // totalizers.
                    consulta.Consulta(r2099, ref falha, ref erroChaves, ref interromper);
                }

                Assert.False(r2099.Exception, r2099.Exception_Msg);
                Assert.True(r2099.Processamento_Sincronizado);
                Assert.Equal(amb.Servidor.Eventos.Last().Recibo, r2099.Recibo);
                string comandos = amb.Comandos();
                Assert.Contains("cndreinf_totalizadores", comandos);
                Assert.Contains("=44555666000177", comandos);
                // The totals are the sums of both sends, 1000 + 500 = 1500 and 110 + 55 = 165,
                // written with a dot despite the pt-BR thread culture.
                Assert.Contains("=1500.00", comandos);
                Assert.Contains("=165.00", comandos);
            }
        }

        [Fact]
        public void Processamento_sem_licenca_nao_envia_os_processos_pendentes()
        {
            using (var amb = new AmbienteReinf())
            {
                // Lays out a pending-process row in ColunasProcesso order. Each column takes its
                // value from the dictionary by name and any column not listed stays null, so the
                // dictionary's order does not matter.
                var linha = new object[AmbienteReinf.ColunasProcesso.Length];
                var valores = new Dictionary<string, object>
                {
                    { "id", 7 }, { "funcao", "CND@Reinf" }, { "evento", 2010 }, { "condominio", 1 }, { "codigo", "1" }, { "Ambiente_Reinf", 2 },
                    { "certificado_nome", amb.NomeCertificado }, { "certificado_tipo", "A1" }, { "certificado_solicitar_senha", "False" },
                    { "tag_assinar", "evtServTom" }, { "contribuinte_tp_insc", 1 }, { "contribuinte_nro_insc", AmbienteReinf.NrInsc },
                    { "contribuinte_nro_insc_arquivo", AmbienteReinf.NrInscArquivo }, { "somente_consulta", "False" }, { "reenviar", "False" },
                    { "data_geracao", DateTime.Now.ToString("s") }
                };
                for (int i = 0; i < linha.Length; i++)
                    linha[i] = valores.TryGetValue(AmbienteReinf.ColunasProcesso[i], out var v) ? v : null;
                amb.Resposta("RESP_RECUPERA_PENDENTES", AmbienteReinf.Linhas("pendentes", AmbienteReinf.ColunasProcesso, linha));
                amb.ApuracaoR2010("2024-05", "77888999000155", "2000.00", "220.00");

                var status = new List<string>();
                using (var reinf = new Reinf(amb.Conexao, "TESTE", true, false, false, true))
                {
                    // Status messages are collected but never checked.
                    reinf.AtualizarStatusProcessamento += (s, a) => status.Add((string)a);
                    reinf.Processamento(new PriveLin.InfoCertificado());
                }

                // Sem licença do Condomínio Web (LicencaFuncionalidades.Tem_Sistema), nada é processado nem enviado.
                Assert.Empty(amb.Servidor.Eventos);
                string comandos = amb.Comandos();
                // RESP_RECUPERA_PENDENTES never running shows that processing stops before the
                // pending rows are read, so the registered row is never used.
                Assert.DoesNotContain("EXEC RESP_RECUPERA_PENDENTES", comandos);
                Assert.DoesNotContain("EXEC RESP_PROCESSOS_FIM_PROCESSAMENTO", comandos);
            }
        }

        [Fact]
        public void ControleArquivos_grava_e_recupera_o_xml()
        {
            using (var amb = new AmbienteReinf())
            {
                var xml = new XmlDocument();
                xml.LoadXml("<Reinf xmlns=\"http://www.reinf.esocial.gov.br/schemas/evtServTom/v2_01_02\"><evtServTom id=\"ID1\"><perApur>2024-03</perApur></evtServTom></Reinf>");

                // Writes the element under these keys, and reading with the same keys must return
                // identical XML; the failing read below changes only the last key.
                Global.ControleArquivos.GravarArquivo(2, AmbienteReinf.NrInscArquivo, 2024, "Envio", "R2010", 'I', "ID1", xml.DocumentElement);
                var lido = Global.ControleArquivos.RetornarArquivo(2, AmbienteReinf.NrInscArquivo, 2024, "Envio", "R2010", 'I', "ID1");
                Assert.Equal(xml.DocumentElement.OuterXml, lido.DocumentElement.OuterXml);

                // A missing file comes back as an exception carrying "Arquivo não encontrado", not
                // as a null result.
                var ex = Assert.ThrowsAny<Exception>(() => Global.ControleArquivos.RetornarArquivo(2, AmbienteReinf.NrInscArquivo, 2024, "Envio", "R2010", 'I', "ID2"));
                Assert.Contains("Arquivo não encontrado", ex.Message);
            }
        }

        [Fact]
        public void IdentificaEvento_termina_com_ou_sem_o_no_do_evento()
        {
            // One document has an event node and one has none, and both must finish.
            foreach (string documento in new[] { "<Reinf xmlns=\"http://www.reinf.esocial.gov.br/schemas/evtServTom/v2_01_02\"><evtServTom id=\"ID1\"><perApur>2024-03</perApur></evtServTom></Reinf>", "<Reinf><outro>texto</outro></Reinf>" })
            {
                var xml = new XmlDocument();
                xml.LoadXml(documento);
                // Numa tarefa, para que um laço sem fim reprove o teste em vez de prendê-lo
                var identificacao = System.Threading.Tasks.Task.Run(() => new ManipulaXml().IdentificaEvento(xml));
                // A hang leaves the task running, but the test fails after 30 seconds instead of
                // blocking the run.
                Assert.True(identificacao.Wait(TimeSpan.FromSeconds(30)), "IdentificaEvento não terminou: " + documento);
            }
        }

        [Fact]
        public void Verifica_comunicacao_e_acesso_ao_web_service_do_sistema()
        {
            using (var amb = new AmbienteReinf())
            {
                // Points the storage at the server's condominioweb address;
                // Global.ControleArquivos is then replaced with a fresh instance.
                amb.Armazenamento("1", "", amb.Servidor.Url + "condominioweb/default.aspx");
                Global.ControleArquivos = new ControleArquivos();

                using (var com = new Comunicacao(Etapas.Consulta, Ambiente.Testes, new PriveLin.InfoCertificado()))
                {
                    com.wsVerificaComunicacao();
                    com.wsVerificaAcesso();

                    // Deleting the environment's web-service folder must turn the access check
                    // into an error, so wsVerificaAcesso depends on that folder existing.
                    Directory.Delete(amb.PastaWs, true);
                    var ex = Assert.ThrowsAny<Exception>(() => com.wsVerificaAcesso());
                    Assert.Contains("Caminho dos arquivos em disco do web service do Condomínio não encontrado.", ex.Message);
                }
            }
        }

        [Fact]
        public void Verificacoes_seguidas_da_comunicacao_nao_prendem_as_conexoes()
        {
            using (var amb = new AmbienteReinf())
            {
                amb.Armazenamento("1", "", amb.Servidor.Url + "condominioweb/default.aspx");
                Global.ControleArquivos = new ControleArquivos();

                using (var com = new Comunicacao(Etapas.Consulta, Ambiente.Testes, new PriveLin.InfoCertificado()))
                {
                    // Mais verificações que as conexões permitidas por servidor
                    var verificacoes = System.Threading.Tasks.Task.Run(() => { for (int i = 0; i < 5; i++) com.wsVerificaComunicacao(); });
                    // Five checks run in a row on one instance. If a check held on to its
                    // connection, a later one would wait for a free connection and this 30-second
                    // wait would fail.
                    Assert.True(verificacoes.Wait(TimeSpan.FromSeconds(30)), "verificações presas à espera de conexão");
                }
            }
        }

        [Fact]
        public void Fechamento_com_o_servico_fora_do_ar_marca_so_a_consulta_fora_do_ar()
        {
            using (var amb = new AmbienteReinf())
            using (var fora = new System.Net.HttpListener())
            {
                // Port 0 makes the system pick a free port. The listener is stopped at once and
                // HttpListener takes that port, with a small window in which another process could
                // grab it.
                var porta = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                porta.Start();
                string url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)porta.LocalEndpoint).Port + "/";
                porta.Stop();
                fora.Prefixes.Add(url);
                fora.Start();
                // O serviço de consultas responde com a falha de serviço fora do ar
                System.Threading.Tasks.Task.Run(() =>
                {
                    // Answers a single request with HTTP 500 and a SOAP fault whose text holds "
                    // fora do ar ".
                    var ctx = fora.GetContext();
                    byte[] falha = System.Text.Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                        + "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>Serviço fora do ar para manutenção.</faultstring></soap:Fault></soap:Body></soap:Envelope>");
                    ctx.Response.StatusCode = 500;
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(falha, 0, falha.Length);
                    ctx.Response.Close();
                });

                var processo = amb.Processo(3, 2099, null);
                processo.Protocolo = "1.2.202404.0000001";
                using (var com = new Comunicacao(Etapas.Consulta, Ambiente.Testes, new PriveLin.InfoCertificado()) { wsTesteEnvioOnline = true, wsTesteConsultaOnline = true })
                {
                    // The consultation client is private, so reflection points its Url at the
                    // local listener; renaming _wsTesteConsulta or its Url property breaks this
                    // test.
                    object ws = typeof(Comunicacao).GetField("_wsTesteConsulta", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(com);
                    ws.GetType().GetProperty("Url").SetValue(ws, url);
                    bool erroChaves = false, interromper = false;

                    // The fault must become an exception and clear only the consultation online
                    // flag, leaving the sending flag true.
                    var ex = Assert.ThrowsAny<Exception>(() => com.ConsultarFechamento(processo, ref erroChaves, ref interromper));

                    Assert.Contains(" fora do ar ", ex.Message);
                    Assert.False(com.wsTesteConsultaOnline);
                    Assert.True(com.wsTesteEnvioOnline);
                }
            }
        }

        [Fact]
        public void Integra_Gerar_enfileira_a_geracao_dos_eventos()
        {
            using (var amb = new AmbienteReinf())
            {
                // The fourth argument is the log id: with 345 the generation is queued through
                // RESP_PROCESSOS_OPERACAO, and the last argument reaches @p_SISTEMA.
                new Integra().Gerar("CND@CadCondominio", 12, "12", 345, null, 85);

                string comandos = amb.Comandos();
                Assert.Contains("EXEC RESP_PROCESSOS_OPERACAO", comandos);
                Assert.Contains("@p_SISTEMA=85", comandos);

                // With log id 0 the call is refused with that exact message.
                var ex = Assert.Throws<GoExceptionOperacional>(() => new Integra().Gerar("CND@CadCondominio", 12, "12", 0, null, 85));
                Assert.Equal("Log não informado para envio ao EFD - Reinf", ex.Message);
            }
        }

        [Fact]
        public void Etapas_e_competencia_fechada()
        {
            using (var amb = new AmbienteReinf())
            {
                // The dependencias text of the authorization answer, R-1000, comes back as the
                // result.
                amb.Tabela("RESP_PROCESSOS_AUTORIZACAO", new[] { "dependencias" }, "R-1000");
                var processos = new List<ProcessosEntidade> { amb.Processo(9, 2010, "2.01.02") };
                Assert.Equal("R-1000", new Processos(85).Autorizacao(processos));
                new Processos(85).FecharCompetencia(processos);
                Assert.Contains("EXEC RESP_PROCESSOS_FECHAR_COMPETENCIA", amb.Comandos());

                // Competência aberta: nenhum fechamento processado; fechada: o R-2099 processado
                Assert.False(Integra.CompetenciaContribuinteFechada(1, 3, 2024));
                // Until CndReinf_Processos answers with fechada = 1 the competence reads as open;
                // the query passes the month, 3, as @p_MES.
                amb.Tabela("CndReinf_Processos", new[] { "fechada" }, 1);
                Assert.True(Integra.CompetenciaContribuinteFechada(1, 3, 2024));
                Assert.Contains("@p_MES=3", amb.Comandos());
            }
        }

        [Fact]
        public void Visualizador_de_eventos()
        {
            using (var amb = new AmbienteReinf())
            {
                // Four flat values over two columns make two rows, in the order given, so row 1 is
                // the 2010 event.
                amb.Tabela("CND_REINF_VISUALIZADOR_EVENTOS", new[] { "evento", "descricao" }, "1000", "Informações do contribuinte", "2010", "Serviços tomados");

                DataTable eventos = new Integra().VisualizadorEventos("CND@Reinf", 1);

                Assert.Equal(2, eventos.Rows.Count);
                Assert.Equal("2010", eventos.Rows[1]["evento"]);
                Assert.Contains("EXEC CND_REINF_VISUALIZADOR_EVENTOS | @p_FUNCAO=CND@Reinf", amb.Comandos());
            }
        }
    }

    /// <summary>
    /// Tests in this collection never run alongside any other test, so the static Global settings
    /// can't change under them.
    /// </summary>
    [CollectionDefinition("Reinf", DisableParallelization = true)]
    public class ReinfColecao { }
}
