using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using RenriRo;

namespace RenriRo.Tests
{
    /// <summary>
    /// What the tests run against: a data folder for the SQL Server stand-in, the Reinf stand-in on
    /// 127.0.0.1 (its address goes into RenriRo's settings), a certificate made for the test in the
    /// Mono store, and the Global state a processing pass sets.
    /// </summary>
    public sealed class AmbienteReinf : IDisposable
    {
        /// <summary>
        /// NrInsc is the first 8 digits of NrInscArquivo: 11222333 of 11222333000181.
        /// </summary>
        public const string NrInsc = "11222333";
        public const string NrInscArquivo = "11222333000181";
        public const int Cliente = 1234;

        public string Pasta { get; }
        public string PastaArquivos { get; }
        public string PastaWs { get; }
        public string Conexao { get; }
        public servers.ReinfServidor Servidor { get; }
        public X509Certificate2 Certificado => _certificado.Value.Certificado;
        public string NomeCertificado => _certificado.Value.Nome;

        /// <summary>Um certificado para todos os testes do processo, removido quando o processo termina.</summary>
        private static readonly Lazy<CertificadoTeste> _certificado = new Lazy<CertificadoTeste>(() => new CertificadoTeste());

        public AmbienteReinf()
        {
            Pasta = Path.Combine(Path.GetTempPath(), "reinf_" + Guid.NewGuid().ToString("N"));
            PastaArquivos = Path.Combine(Pasta, "arquivos");
            PastaWs = Path.Combine(Pasta, "ws");
            Directory.CreateDirectory(PastaArquivos);
            Directory.CreateDirectory(PastaWs);
            Conexao = "Data Source=" + Pasta;
            // Registered before any connection string is used.
            SqlServer.SqlServerFactory.Registrar();

            Servidor = new servers.ReinfServidor(PastaWs);
            // Base URLs lose the trailing '/'. The service URLs append a path right after Url,
            // which ends with '/'. Test and production entries all point at the same local server.
            Configuracao("Reinf_Url_Producao", Servidor.Url.TrimEnd('/'));
            Configuracao("Reinf_Url_Restrita", Servidor.Url.TrimEnd('/'));
            Configuracao("RenriRo_wsTesteRecepcaoLote_RecepcaoLoteReinf", Servidor.Url + "wsreinf/RecepcaoLoteReinf.svc");
            Configuracao("RenriRo_wsProducaoRecepcaoLote_RecepcaoLoteReinf", Servidor.Url + "WsREINF/RecepcaoLoteReinf.svc");
            Configuracao("RenriRo_wsTesteConsultas_ConsultasReinf", Servidor.Url + "WsReinfConsultas/ConsultasReinf.svc");
            Configuracao("RenriRo_wsProducaoConsultas_ConsultasReinf", Servidor.Url + "WsReinfConsultas/ConsultasReinf.svc");
            // AppSettings is read-only, so the protected IsReadOnly flag of
            // NameObjectCollectionBase is cleared by reflection before writing.
            AppSetting("StringConexao", Conexao);
            AppSetting("CodigoSistema", "85");

            // Registry row for the test certificate, so selection by name accepts it.
            Tabela("tb_Certificados_Digitais", new[] { "id", "nome", "tipo_cert", "solicitaSenha", "senha" }, "7", NomeCertificado, "A1", "0", "");

            // Parâmetros: cliente (TELMERIX5007 cifrado pelo próprio CryptorEngine) e armazenamento em disco
            Tabela("paramsistema_adm", new[] { "valor" }, SolvaDex.CryptorEngine.Encrypt(Cliente.ToString(), true));
            Tabela("glbServidorGerenciadorProcesso", new[] { "id_servidor" }, "1");
            Armazenamento("2", PastaArquivos, "");

            // Global is static. Each new environment overwrites it, so two environments alive at
            // once share the last values.
            Global.StringConexao = Conexao;
            Global.CodSistema = 85;
            Global.Cliente = Cliente;
            Global.Log = null;
            // A fresh ControleArquivos so nothing carries over from a previous pass.
            Global.ControleArquivos = new ControleArquivos();
        }

        /// <summary>paramsistema_condo: RE_FORM_ARMAZENAMENTO / RE_CAMINHO_ARQUIVOS; a primeira coluna é o valor lido pelas consultas simples.</summary>
        public void Armazenamento(string forma, string caminho, string urlWeb)
        {
            // The first column "valor" is the web URL when one is given, else the local path.
            Tabela("paramsistema_condo", new[] { "valor", "RE_FORM_ARMAZENAMENTO", "RE_CAMINHO_ARQUIVOS", "codigo" }, string.IsNullOrEmpty(urlWeb) ? caminho : urlWeb, forma, caminho, "0");
        }

        private static void Configuracao(string nome, string valor)
        {
            // The settings class is internal, so it is reached by name through its static Default.
            // The indexer changes the value in memory for this process only.
            Type tipo = typeof(Reinf).Assembly.GetType("RenriRo.Properties.Settings");
            var settings = (ApplicationSettingsBase)tipo.GetProperty("Default").GetValue(null);
            settings[nome] = valor;
        }

        private static void AppSetting(string nome, string valor)
        {
            NameValueCollection app = ConfigurationManager.AppSettings;
            typeof(System.Collections.Specialized.NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(app, false);
            app[nome] = valor;
        }

        /// <summary>
        /// Certificado A1 feito pelo teste (openssl), importado com a chave no repositório My do usuário (certmgr)
        /// e tido por confiável (cert-sync), para que a busca com validOnly o encontre.
        /// </summary>
        private sealed class CertificadoTeste
        {
            /// <summary>
            /// Eight random hex characters make the name unique per process, so a search by name
            /// can match only this certificate. It ends with ":" and the 14-digit inscription.
            /// </summary>
            public readonly string Nome = "CONDOMINIO TESTE REINF " + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper() + ":" + NrInscArquivo;
            public readonly X509Certificate2 Certificado;
            private readonly string _pasta = Path.Combine(Path.GetTempPath(), "reinf_cert_" + Guid.NewGuid().ToString("N"));
            private readonly string _confiavel;
            private readonly Telmerix.Tests.ChaveNoRepositorioMono _chave;
            private volatile bool _fim;

            public CertificadoTeste()
            {
                Directory.CreateDirectory(_pasta);
                string chave = Path.Combine(_pasta, "chave.pem"), pem = Path.Combine(_pasta, "cert.pem"), pfx = Path.Combine(_pasta, "cert.pfx");
                Executar("openssl", "req -x509 -newkey rsa:2048 -nodes -days 30 -keyout " + chave + " -out " + pem +
                         " -subj \"/C=BR/O=ICP-Brasil/OU=Certificado PJ A1/CN=" + Nome + "\" -addext \"keyUsage=critical,digitalSignature,nonRepudiation,keyEncipherment,keyCertSign\"");
                Executar("openssl", "pkcs12 -export -in " + pem + " -inkey " + chave + " -out " + pfx + " -passout pass:1234 -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
                // Só a parte pública neste processo: a chave fica no repositório
                Executar("openssl", "x509 -in " + pem + " -outform der -out " + pem + ".der");
                Certificado = new X509Certificate2(File.ReadAllBytes(pem + ".der"));
                Executar("certmgr", "-add -c -p 1234 My " + pfx);
                // O Mono apaga o arquivo da chave quando finaliza um objeto RSA lido do repositório; enquanto os
                // testes correm, o arquivo volta a ser gravado se sumir.
                _chave = new Telmerix.Tests.ChaveNoRepositorioMono(Convert.ToBase64String(((System.Security.Cryptography.RSA)Certificado.PublicKey.Key).ExportParameters(false).Modulus),
                                                                   () => Executar("certmgr", "-add -c -p 1234 My " + pfx));
                Executar("cert-sync", "--user " + pem);
                _confiavel = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs", "Trust", Executar("openssl", "x509 -hash -noout -in " + pem).Trim() + ".0");
                // A primeira assinatura logo após a importação às vezes não acha a chave (numa execução da CI, nem após 10 tentativas): espera o certificado servir, até uns 10 s
                for (int tentativa = 0; ; tentativa++)
                {
                    try
                    {
                        var doc = new System.Xml.XmlDocument();
                        doc.LoadXml("<Reinf><evtTeste id=\"ID1\"/></Reinf>");
                        new PriveLin.Assinar(true).XmlTag(doc, new[] { "evtTeste" }, true, Nome, null, false, true, PriveLin.TipoCertificado.A1);
                        break;
                    }
                    catch (Exception) when (tentativa < 50)
                    {
                        // Forces pending finalizers to run before the next try, so a key file they
                        // delete can be written back first.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        System.Threading.Thread.Sleep(200);
                    }
                }
                // Both events call Remover. The _fim flag makes it run once.
                AppDomain.CurrentDomain.ProcessExit += (s, e) => Remover();
                AppDomain.CurrentDomain.DomainUnload += (s, e) => Remover();
            }

            private void Remover()
            {
                if (_fim) return;
                _fim = true;
                foreach (var nomeStore in new[] { StoreName.My, StoreName.Root })
                {
                    try
                    {
                        using (var store = new X509Store(nomeStore, StoreLocation.CurrentUser))
                        {
                            store.Open(OpenFlags.ReadWrite);
                            foreach (var c in store.Certificates.Find(X509FindType.FindByThumbprint, Certificado.Thumbprint, false)) store.Remove(c);
                        }
                    }
                    catch { }
                }
                try { File.Delete(_confiavel); } catch { }
                _chave.Dispose();
                try { Directory.Delete(_pasta, true); } catch { }
            }
        }

        private static string Executar(string programa, string argumentos)
        {
            using (var p = Process.Start(new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true }))
            {
                var erro = p.StandardError.ReadToEndAsync();
                string saida = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception(programa + ": " + erro.Result);
                return saida;
            }
        }

        /// <summary>Grava &lt;pasta&gt;/&lt;nome&gt;.xml: as tabelas que o stand-in responde para a procedure ou tabela.</summary>
        public void Resposta(string nome, params DataTable[] tabelas)
        {
            var ds = new DataSet("resposta");
            foreach (var t in tabelas) ds.Tables.Add(t);
            ds.WriteXml(Path.Combine(Pasta, nome + ".xml"), XmlWriteMode.WriteSchema);
        }

        public void Tabela(string nome, string[] colunas, params object[] valores)
        {
            // One table named "t" with a single row when valores has as many items as colunas.
            Resposta(nome, Linhas("t", colunas, valores));
        }

        /// <summary>Tabela com valores em sequência, linha após linha; a coluna tem o tipo do valor da primeira linha (texto quando nulo).</summary>
        public static DataTable Linhas(string nome, string[] colunas, params object[] valores)
        {
            // valores is read row after row. Example: 2 columns and 4 values give 2 rows. With no
            // values every column is string and there are no rows.
            var t = new DataTable(nome);
            for (int i = 0; i < colunas.Length; i++)
                t.Columns.Add(colunas[i], i < valores.Length && valores[i] != null ? valores[i].GetType() : typeof(string));
            for (int i = 0; i < valores.Length; i += colunas.Length)
                t.Rows.Add(valores.Skip(i).Take(colunas.Length).Select(v => v ?? DBNull.Value).ToArray());
            return t;
        }

        public string Comandos()
        {
            string log = Path.Combine(Pasta, "commands.log");
            // Empty text when no command was logged.
            return File.Exists(log) ? File.ReadAllText(log) : "";
        }

        /// <summary>Processo pendente como RESP_RECUPERA_PENDENTES o devolve.</summary>
        public ProcessosEntidade Processo(int id, int evento, string versao, Ambiente ambiente = Ambiente.Testes)
        {
            // Fixed to condominium 1, code "1", the test certificate and the test environment
            // unless another is passed.
            return new ProcessosEntidade
            {
                Id = id,
                Funcao = "CND@Reinf",
                Evento = evento,
                Condominio = 1,
                Codigo = "1",
                Versao_Reinf = versao,
                Ambiente_Reinf = ambiente,
                Certificado_Nome = NomeCertificado,
                Certificado_Tipo = PriveLin.TipoCertificado.A1,
                Certificado_Solicitar_Senha = false,
                Contribuinte_Tp_Insc = 1,
                Contribuinte_Nro_Insc = NrInsc,
                Contribuinte_Nro_Insc_Arquivo = NrInscArquivo,
                Data_Geracao = DateTime.Now,
                Somente_Consulta = false,
                Reenviar = false
            };
        }

        public static readonly string[] ColunasProcesso =
        {
            "id", "id_envio", "funcao", "grupo", "evento", "condominio", "codigo", "data_inicial", "data_final", "mes", "ano", "data_limite",
            "autorizado", "autorizado_data", "autorizado_usuario", "removida_autorizacao", "removida_autorizacao_data", "removida_autorizacao_usuario",
            "cancelado_data", "cancelado_usuario", "apuracao_data", "envio_data", "envio_data_falha", "retorno_envio_data", "retorno_envio_aceito",
            "processamento_data", "processamento_data_falha", "processamento_sincronizado", "protocolo", "recibo", "versao_Reinf", "Ambiente_Reinf",
            "certificado_id", "certificado_nome", "certificado_tipo", "certificado_solicitar_senha", "certificado_senha", "id_log", "operacao",
            "tag_assinar", "contribuinte_tp_insc", "contribuinte_nro_insc", "contribuinte_nro_insc_arquivo", "transmissor_tp_insc", "transmissor_nro_insc",
            "somente_consulta", "chave_gui", "remover_contribuinte_base_teste", "reenviar", "remover_evento", "remover_evento_recibo", "data_geracao",
            "id_controle", "tipo_envio", "evento_exclusao", "reabertura"
        };

        /// <summary>RESP_PROCESSOS_APURACAO de um R-2010: operação e as quatro tabelas do evento.</summary>
        public void ApuracaoR2010(string perApur, string cnpjPrestador, string vlrBase, string vlrRetencao)
        {
            // The five tables go in this order: operacao, evento, nfs, retPrinc, retAdic. retPrinc
            // and retAdic have no rows. dtEmissaoNF is perApur plus "-10", e.g. "2026-03" gives
            // "2026-03-10".
            Resposta("RESP_PROCESSOS_APURACAO",
                Linhas("operacao", new[] { "operacao", "remover_evento_recibo" }, "I", ""),
                Linhas("evento", new[] { "nrRecibo", "perApur", "tpInscEstab", "nrInscEstab", "indObra", "cnpjPrestador", "vlrTotalBruto", "vlrTotalBaseRet",
                    "vlrTotalRetPrinc", "vlrTotalRetAdic", "vlrTotalNRetPrinc", "vlrTotalNRetAdic", "indCPRB" },
                    "", perApur, "1", NrInscArquivo, "0", cnpjPrestador, vlrBase, vlrBase, vlrRetencao, "0", "0", "0", "0"),
                Linhas("nfs", new[] { "serie", "numDocto", "dtEmissaoNF", "vlrBruto", "obs", "tpServico", "vlrBaseRet", "vlrRetencao", "vlrRetSub", "vlrNRetPrinc",
                    "vlrServicos15", "vlrServicos20", "vlrServicos25", "vlrAdicional", "vlrNRetAdic" },
                    "1", "101", perApur + "-10", vlrBase, "", "100000001", vlrBase, vlrRetencao, "0", "0", "0", "0", "0", "0", "0"),
                Linhas("retPrinc", new[] { "tpProcRetPrinc", "nrProcRetPrinc", "codSuspPrinc", "valorPrinc" }),
                Linhas("retAdic", new[] { "tpProcRetAdic", "nrProcRetAdic", "codSuspAdic", "valorAdic" }));
        }

        /// <summary>RESP_PROCESSOS_APURACAO de um R-2099 (fechamento do período).</summary>
        public void ApuracaoR2099(string perApur, string responsavel)
        {
            Resposta("RESP_PROCESSOS_APURACAO",
                Linhas("operacao", new[] { "operacao", "remover_evento_recibo" }, "I", ""),
                Linhas("evento", new[] { "perApur", "nmResp", "cpfResp", "telefone", "email", "evtServTm" }, perApur, responsavel, "12345678909", "1133334444", "", "S"));
        }

        public void Dispose()
        {
            // The server is stopped first because its folder PastaWs lies inside Pasta.
            Servidor.Dispose();
            try { Directory.Delete(Pasta, true); } catch { }
        }
    }
}
