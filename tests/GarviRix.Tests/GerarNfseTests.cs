/*
 * Runs GerarNfse end to end against a local prefecture server and a database answered from XML
 * files. Each test creates an AmbienteNfse and writes the procedure answers with Empresa_ and
 * Notas; the company's IBGE city picks the provider. It then calls a GerarNfseTeste method inside
 * ComCertificado so the certificate is in place. Two traces are checked afterwards: the requests
 * and lots recorded by a.Servidor, and the SQL lines read back through Comandos. Answers can be
 * rewritten between calls on the same GerarNfseTeste, which then sees the new data.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Xunit;

namespace GarviRix.Tests
{
    /// <summary>
    /// GerarNfse against the SQL Server stand-in and the prefecture stand-ins. One class,
    /// so the calls (which write %TEMP%\teste_nfe copies) run one after the other.
    /// </summary>
    public class GerarNfseTests
    {
        /// <summary>
        /// IBGE city codes; the company's city decides which provider GerarNfse talks to.
        /// </summary>
        private const int SaoCaetanoGinfes = 3548807;
        private const int BelemDsf = 1501402;
        private const int FortalezaGinfes = 2304400;
        private const int SorocabaDsf = 3552205;

        /// <summary>
        /// Loads the XML sent in the last request of the given operation, taken from that request's
        /// last parameter; Last throws if no such request was made. PreserveWhitespace keeps the
        /// text exactly as received, which signature checks over the XML depend on.
        /// </summary>
        private static XmlDocument LoteRecebido(AmbienteNfse a, string operacao)
        {
            XmlDocument lote = new XmlDocument { PreserveWhitespace = true };
            lote.LoadXml(a.Servidor.Requisicoes.Last(r => r.Operacao == operacao).Parametros.Last());
            return lote;
        }

        [Fact]
        public void GerarNfse_Ginfes_EnviaLoteAssinadoEGravaProtocolo()
        {
            using (AmbienteNfse a = new AmbienteNfse())
            {
                a.Empresa_(SaoCaetanoGinfes);
                a.Notas(15, new[] { "101", "CLIENTE UM LTDA", "22333444000155", "150,00", "Consultoria em sistemas" },
                            new[] { "102", "Maria da Silva", "12345678909", "80,50", "Suporte tecnico" });

                GerarNfseTeste nfse = new GerarNfseTeste(a);
                string retorno = nfse.ComCertificado(g => g.Gerar_Nfse());

                // Finds lot 15 on the server and takes the protocol it issued, which both the
                // reply text and the database insert must carry.
                Lote(a, "15", out string protocolo);
                Assert.Contains("Protocolo: " + protocolo, retorno);
                Assert.True(nfse.Efetuado);

                // The lot carries the input's values and a signature that verifies.
                XmlDocument lote = LoteRecebido(a, "RecepcionarLoteRpsV3");
                Assert.True(servers.NfseServidor.AssinaturasValidas(lote));
                string xml = lote.OuterXml;
                Assert.Contains(AmbienteNfse.CnpjPrestador, xml);
                Assert.Contains(">101<", xml);
                // The input 150,00 was read in pt-BR and is written with a dot in the XML.
                Assert.Contains(">150.00<", xml);
                Assert.Contains("CLIENTE UM LTDA", xml);
                Assert.Contains("Consultoria em sistemas", xml);

                // Lot recorded with the protocol, and the company's RPS linked to the new lot id (55).
                string[] log = a.Comandos();
                Assert.Contains(log, l => l.StartsWith("EXEC NFSSP_LOTESRPS_OPERACAO") && l.Contains("@p_TP=I") && l.Contains("@p_PROTOCOLO=" + protocolo) && l.Contains("@p_LISTA_RPS=101,102"));
                // 55 is the lot id that Empresa_ puts in the @p_OUT answer of
                // NFSSP_LOTESRPS_OPERACAO.
                Assert.Contains(log, l => l.Contains("Update nfiscal Set LoteRpsId") && l.Contains("=55") && l.Contains("@p_EMPRESA=" + AmbienteNfse.Empresa));
                Assert.Contains(log, l => l.Contains("Update nfempres set ult_lote = 15 where codigo = 7"));
            }
        }

        private static servers.NfseServidor.Lote Lote(AmbienteNfse a, string numeroLote, out string protocolo)
        {
            // Matches by lot number or by protocol; Single throws when no lot or more than one lot
            // matches.
            servers.NfseServidor.Lote lote = a.Servidor.Lotes.Values.Single(l => l.NumeroLote == numeroLote || l.Protocolo == numeroLote);
            protocolo = lote.Protocolo;
            return lote;
        }

        [Fact]
        public void GerarNfse_DsfBelem_RpsComHashELoteAssinado()
        {
            using (AmbienteNfse a = new AmbienteNfse())
            {
                a.Empresa_(BelemDsf);
                a.Notas(3, new[] { "201", "CLIENTE DOIS SA", "33444555000166", "1200,00", "Manutencao predial" });

                GerarNfseTeste nfse = new GerarNfseTeste(a);
                string retorno = nfse.ComCertificado(g => g.Gerar_Nfse());

                Assert.Contains("Lote processado com sucesso!", retorno);
                // The DSF send operation is named enviar, and its reply reports success as text.
                XmlDocument lote = LoteRecebido(a, "enviar");
                Assert.True(servers.NfseServidor.AssinaturasValidas(lote));
                // The DSF RPS signature is a hex SHA-1 hash: 20 bytes make 40 characters.
                Assert.Equal(40, lote.SelectSingleNode("//RPS/Assinatura").InnerText.Length);
                Assert.Equal("201", lote.SelectSingleNode("//RPS/NumeroRPS").InnerText);
                Assert.Contains(">1200.00<", lote.OuterXml);

                // The reply's protocol (the DSF lot number) is stored as a new lot.
                string protocolo = a.Servidor.Lotes.Values.Single().Protocolo;
                Assert.Contains(a.Comandos(), l => l.StartsWith("EXEC NFSSP_LOTESRPS_OPERACAO") && l.Contains("@p_TP=I") && l.Contains("@p_PROTOCOLO=" + protocolo));
            }
        }

        [Fact]
        public void GerarNfse_DsfBelem_HashDoRpsComDeducoes()
        {
            using (AmbienteNfse a = new AmbienteNfse())
            {
                // 1500,00 with 200,00 of deductions: the database lists the net value 1300,00.
                a.Empresa_(BelemDsf);
                // Notas returns the tables of the export answer. Deductions are set in the first
                // and fourth tables, and the file is written only after these edits.
                DataTable[] tabelas = PrestadorNfse.Notas(3, new[] { "201", "CLIENTE DOIS SA", "33444555000166", "1500,00", "Manutencao predial" });
                tabelas[0].Rows[0]["valor_deducoes"] = "200,00";
                tabelas[0].Rows[0]["valor_menos_deducoes"] = "1300,00";
                tabelas[3].Rows[0]["valor_deducoes"] = "200,00";
                a.Tabelas("NFSSP_EXPORTACAO_DADOS_LISTA", tabelas);

                new GerarNfseTeste(a).ComCertificado(g => g.Gerar_Nfse());

                // DSF layout of the RPS hash: ..., value less deductions (15), deductions (15), activity, tomador.
                XmlNode rps = LoteRecebido(a, "enviar").SelectSingleNode("//RPS");
                // Rebuilds the hash text field by field. CCM is left-padded with zeros to 11,
                // series right-padded to 5, and RPS 201 written as 12 digits. The test expects the
                // RPS dated today, as yyyyMMdd. Taxation is padded to 2, followed by the situation
                // and N when the collection type is A, else S. Then 1300,00 and 200,00 follow as
                // 15 digits without separator (000000000130000, 000000000020000). Last come the
                // activity code padded to 10 and the tomador's CNPJ.
                string texto = AmbienteNfse.CcmPrestador.PadLeft(11, '0') + rps["SerieRPS"].InnerText.PadRight(5) + "000000000201"
                    + DateTime.Today.ToString("yyyyMMdd") + rps["Tributacao"].InnerText.PadRight(2) + rps["SituacaoRPS"].InnerText
                    + (rps["TipoRecolhimento"].InnerText == "A" ? "N" : "S") + "000000000130000" + "000000000020000"
                    + rps["CodigoAtividade"].InnerText.PadLeft(10, '0') + "33444555000166";
                string hash;
                // SHA-1 over the ASCII bytes, written as hex without the dashes BitConverter puts
                // between bytes.
                using (System.Security.Cryptography.SHA1 sha1 = System.Security.Cryptography.SHA1.Create())
                    hash = BitConverter.ToString(sha1.ComputeHash(System.Text.Encoding.ASCII.GetBytes(texto))).Replace("-", "");
                // Case is ignored, since only the hex digits matter.
                Assert.Equal(hash, rps["Assinatura"].InnerText, true);
            }
        }

        [Fact]
        public void GerarNfse_LoteSemInscricaoOuSemNotas_NaoEnvia()
        {
            using (AmbienteNfse a = new AmbienteNfse())
            {
                a.Empresa_(SaoCaetanoGinfes);
                a.Notas(15, new[] { "101", "CLIENTE UM LTDA", "22333444000155", "150,00", "Consultoria" });
                string arquivo = Path.Combine(a.Pasta, "NFSSP_EXPORTACAO_DADOS_LISTA.xml");
                // Blanks the CCM in the written answer file, leaving a single space.
                File.WriteAllText(arquivo, File.ReadAllText(arquivo).Replace("<empresa_ccm>" + AmbienteNfse.CcmPrestador + "</empresa_ccm>", "<empresa_ccm> </empresa_ccm>"));

                GerarNfseTeste nfse = new GerarNfseTeste(a);
                // Assert.Throws needs the exact type Exception, not a subclass.
                Exception erro = Assert.Throws<Exception>(() => nfse.ComCertificado(g => g.Gerar_Nfse()));
                Assert.Equal("Inscrição municipal não encontrada", erro.Message);
                // The check fails before any request is sent.
                Assert.Empty(a.Servidor.Requisicoes);

                // No RPS in the period: nothing is sent and Registro tells the caller.
                a.Notas(15);
                Assert.Equal("Nenhum registro encontrado.", nfse.ComCertificado(g => g.Gerar_Nfse()));
                Assert.True(nfse.Registro);
                Assert.Empty(a.Servidor.Requisicoes);
            }
        }

        [Fact]
        public void ConsultarInfoRps_DoisProvedores()
        {
            using (AmbienteNfse a = new AmbienteNfse())
            {
                // Ginfes: lot situation by protocol.
                a.Empresa_(SaoCaetanoGinfes);
                a.Notas(15, new[] { "101", "CLIENTE UM LTDA", "22333444000155", "150,00", "Consultoria" });
                GerarNfseTeste ginfes = new GerarNfseTeste(a);
                ginfes.ComCertificado(g => g.Gerar_Nfse());
                string protocolo = a.Servidor.Lotes.Values.Single().Protocolo;

                // For Ginfes the query goes out as a signed ConsultarSituacaoLoteRpsV3; the reply
                // names lot 15 and its situation.
                string situacao = ginfes.ComCertificado(g => g.Consultar_InfoRps(protocolo));
                Assert.Contains("Situação do lote 15: Processado com Sucesso", situacao);
                Assert.True(servers.NfseServidor.AssinaturasValidas(LoteRecebido(a, "ConsultarSituacaoLoteRpsV3")));

                // An unknown protocol comes back as the service's error code.
                string inexistente = ginfes.ComCertificado(g => g.Consultar_InfoRps("999999"));
                Assert.Contains("Código: E86", inexistente);
            }
            using (AmbienteNfse a = new AmbienteNfse())
            {
                // DSF Belém: the lot query answers the NFS-e of the lot's RPS, which are stored.
                a.Empresa_(BelemDsf);
                a.Notas(3, new[] { "201", "CLIENTE DOIS SA", "33444555000166", "1200,00", "Manutencao" });
                GerarNfseTeste belem = new GerarNfseTeste(a);
                belem.ComCertificado(g => g.Gerar_Nfse());
                servers.NfseServidor.Lote lote = a.Servidor.Lotes.Values.Single();

                string retorno = belem.ComCertificado(g => g.Consultar_InfoRps(lote.Protocolo));
                Assert.Contains("Lote: " + lote.Protocolo, retorno);
                // The space after the NFS-e number stops it from matching as the start of a longer
                // number.
                Assert.Contains(a.Comandos(), l => l.Contains("update nfiscal set nro_rps") && l.Contains("@p_NFSE=" + lote.Notas[0].NumeroNfse + " ") && l.Contains("@p_RPS=201"));
            }
        }

        [Fact]
        public void ConsultarInfoRps_DsfSorocaba_ConsultaLoteEnviado()
        {
            using (AmbienteNfse a = new AmbienteNfse())
            {
                a.Empresa_(SorocabaDsf);
                a.Notas(4, new[] { "401", "CLIENTE CINCO LTDA", "66777888000199", "250,00", "Treinamento" });
                new GerarNfseTeste(a).ComCertificado(g => g.Gerar_Nfse());
                servers.NfseServidor.Lote lote = a.Servidor.Lotes.Values.Single();

                // The lot is queried later with a GerarNfse of its own, which sent nothing before.
                string retorno = new GerarNfseTeste(a).ComCertificado(g => g.Consultar_InfoRps(lote.Protocolo));
                Assert.Contains("Lote: " + lote.Protocolo, retorno);
                Assert.Contains(lote.Protocolo, LoteRecebido(a, "consultarLote").OuterXml);
            }
        }

        [Fact]
        public void GerarNfse_DsfDepoisDeConsulta_ClienteLevaOCertificado()
        {
            foreach (int cidade in new[] { BelemDsf, SorocabaDsf })
                using (AmbienteNfse a = new AmbienteNfse())
                {
                    a.Empresa_(cidade);
                    a.Notas(3, new[] { "201", "CLIENTE DOIS SA", "33444555000166", "1200,00", "Manutencao" });
                    new GerarNfseTeste(a).ComCertificado(g => g.Gerar_Nfse());
                    string protocolo = a.Servidor.Lotes.Values.Single().Protocolo;

                    // The query creates the service client; the next lot sent on the same GerarNfse reuses it.
                    GerarNfseTeste nfse = new GerarNfseTeste(a);
                    nfse.ComCertificado(g => g.Consultar_InfoRps(protocolo));
                    a.Notas(4, new[] { "202", "CLIENTE DOIS SA", "33444555000166", "300,00", "Manutencao" });
                    nfse.ComCertificado(g => g.Gerar_Nfse());

                    // Reads the city's private client field by reflection. Its ClientCertificates
                    // must hold exactly one certificate, the chosen one, compared by SHA-1 hash.
                    object cliente = typeof(GerarNfse).GetField(cidade == BelemDsf ? "oWsBelemPA" : "oWsSorocabaSP", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(nfse);
                    X509CertificateCollection certificados = (X509CertificateCollection)cliente.GetType().GetProperty("ClientCertificates").GetValue(cliente);
                    Assert.Equal(a.Certificado.Thumbprint, Assert.Single(certificados.Cast<X509Certificate>()).GetCertHashString());
                }
        }

        [Fact]
        public void ConsultarRpsNfse_DevolveAsNfseDoLote()
        {
            foreach (int cidade in new[] { SaoCaetanoGinfes, FortalezaGinfes })
            {
                using (AmbienteNfse a = new AmbienteNfse())
                {
                    a.Empresa_(cidade);
                    a.Notas(21, new[] { "301", "CLIENTE TRES ME", "44555666000177", "99,90", "Hospedagem" },
                                new[] { "302", "CLIENTE QUATRO", "55666777000188", "10,00", "Backup" });
                    // Fortaleza's test system address is a setting: point it at the stand-in.
                    Configuracao("UrlFortalezaHomologacao", a.Servidor.Url + "ginfes");

                    GerarNfseTeste nfse = new GerarNfseTeste(a);
                    nfse.ComCertificado(g => g.Gerar_Nfse());
                    servers.NfseServidor.Lote lote = a.Servidor.Lotes.Values.Single();

                    // The RPS query goes out as ConsultarLoteRpsV3 with the lot's protocol, and
                    // Efetuado reports success.
                    nfse.ComCertificado(g => g.Consultar_RpsNfse(lote.Protocolo));
                    Assert.True(nfse.Efetuado);
                    XmlDocument consulta = LoteRecebido(a, "ConsultarLoteRpsV3");
                    Assert.Contains(lote.Protocolo, consulta.OuterXml);
                    // The server lot keeps the two RPS in the order they were sent.
                    Assert.Equal(new[] { "301", "302" }, lote.Notas.Select(n => n.NumeroRps));
                }
            }
        }

        [Fact]
        public void VerificarLotesPendentes_GravaNumerosDasNfse()
        {
            using (AmbienteNfse a = new AmbienteNfse())
            {
                // DSF Belém: the pending lot is queried and its RPS get their NFS-e numbers.
                a.Empresa_(BelemDsf);
                a.Notas(3, new[] { "201", "CLIENTE DOIS SA", "33444555000166", "1200,00", "Manutencao" },
                           new[] { "202", "CLIENTE TRES ME", "44555666000177", "300,00", "Limpeza" });
                GerarNfseTeste nfse = new GerarNfseTeste(a);
                nfse.ComCertificado(g => g.Gerar_Nfse());
                servers.NfseServidor.Lote lote = a.Servidor.Lotes.Values.Single();

                // No pending lot: "0".
                Assert.Equal("0", nfse.VerificarLotesPendentes());

                // Pending lot 55 carries the protocol the server gave; an empty result means the
                // pending lots were handled.
                a.LotesPendentes(new object[] { 55, lote.Protocolo, "0427" });
                Assert.Equal(string.Empty, nfse.VerificarLotesPendentes());

                string[] log = a.Comandos();
                foreach (servers.NfseServidor.Nota nota in lote.Notas)
                    Assert.Contains(log, l => l.Contains("update nfiscal set nro_rps") && l.Contains("@p_NFSE=" + nota.NumeroNfse + " ") && l.Contains("@p_COD_VERIFICACAO=" + nota.CodigoVerificacao) && l.Contains("@p_RPS=" + nota.NumeroRps));
                // The lot is closed with @p_TP=U and situation 4, with the XML passed as a hex
                // literal starting 0x.
                Assert.Contains(log, l => l.StartsWith("EXEC NFSSP_LOTESRPS_OPERACAO") && l.Contains("@p_TP=U") && l.Contains("@p_ID=55") && l.Contains("@p_SITUACAO=4") && l.Contains("@p_ARQ_XML=0x"));
            }
            using (AmbienteNfse a = new AmbienteNfse())
            {
                // SEMFAZ (Porto Velho) answers the NFS-e on the send: a pending lot is closed as processed.
                a.Empresa_(1100205);
                a.LotesPendentes(new object[] { 56, "8800", "0" });
                GerarNfseTeste nfse = new GerarNfseTeste(a);
                Assert.Equal(string.Empty, nfse.VerificarLotesPendentes());
                Assert.Contains(a.Comandos(), l => l.StartsWith("EXEC NFSSP_LOTESRPS_OPERACAO") && l.Contains("@p_TP=U") && l.Contains("@p_ID=56") && l.Contains("@p_SITUACAO=4"));
                // No request reaches the server: the lot is closed from the database alone.
                Assert.Empty(a.Servidor.Requisicoes);
            }
        }

        [Fact]
        public void DownloadNfe_SefazAN_PedeANotaPelaChaveDeAcesso()
        {
            using (AmbienteNfse a = new AmbienteNfse())
            {
                a.Empresa_(SaoCaetanoGinfes);
                // Points the SEFAZ AN download address at the sefazan path of the local server.
                Configuracao("GarviRix_wsSefazANDownload_NFeDistribuicaoDFe", a.Servidor.Url + "sefazan");
                GerarNfseTeste nfse = new GerarNfseTeste(a);

                // 43 digits plus the mod-11 check digit from GerarDVMod11 make the 44-digit access
                // key.
                string chave = "3526120000000000000055001000000123100000000";
                chave += NFSeHelper.GerarDVMod11(chave);
                Assert.Equal("OK Download", nfse.ComCertificado(g => g.DownloadNfe_SefazAN(chave)));
                servers.NfseServidor.Requisicao pedido = a.Servidor.Requisicoes.Single();
                // The request names the key and the company's CNPJ, and the reply carries cStat
                // 138.
                Assert.Contains("<chNFe>" + chave + "</chNFe>", pedido.Parametros[0]);
                Assert.Contains("<CNPJ>" + AmbienteNfse.CnpjPrestador + "</CNPJ>", pedido.Parametros[0]);
                Assert.Contains("<cStat>138</cStat>", pedido.Resposta);

                // A key with a wrong check digit is refused by the service.
                nfse.ComCertificado(g => g.DownloadNfe_SefazAN(chave.Substring(0, 43) + ((chave[43] - '0' + 1) % 10)));
                Assert.Contains("<cStat>236</cStat>", a.Servidor.Requisicoes.Last().Resposta);
            }
        }

        [Fact]
        public void Municipios_EProvedores()
        {
            MunicipioNfe municipios = new MunicipioNfe();
            // Le_Municipio looks up by IBGE code and returns null for an unknown one.
            Assert.Equal("GINFES", municipios.Le_Municipio(SaoCaetanoGinfes).DescricaoProvedor);
            Assert.Equal(57, municipios.Le_Municipio(BelemDsf).Provedor);
            // Fortaleza is listed and flagged EmTeste, which is why its test address is set
            // through Configuracao.
            Assert.Contains(municipios.ListaMunicipios, m => m.Municipio == "Fortaleza / CE" && m.EmTeste);
            Assert.Null(municipios.Le_Municipio(9999999));

            // A company in a city without a provider cannot export.
            using (AmbienteNfse a = new AmbienteNfse())
            {
                a.Empresa_(3304557);
                // The GerarNfseTeste constructor already checks the company's city and throws for
                // one without a provider.
                Exception erro = Assert.Throws<Exception>(() => new GerarNfseTeste(a));
                Assert.Equal("Não é possível exportar os dados para o município da empresa.", erro.Message);
            }
        }

        /// <summary>Sets one of GarviRix's settings (the host's config file would, in production).</summary>
        private static void Configuracao(string nome, string valor)
        {
            // Finds the settings class by name; GetType returns null if the class is absent.
            // Default is a static property, hence GetValue(null).
            Type tipo = typeof(GerarNfse).Assembly.GetType("GarviRix.Properties.Settings");
            System.Configuration.ApplicationSettingsBase settings = (System.Configuration.ApplicationSettingsBase)tipo.GetProperty("Default").GetValue(null);
            // Writes through the settings indexer in memory; nothing is saved to a config file.
            settings[nome] = valor;
        }
    }
}
