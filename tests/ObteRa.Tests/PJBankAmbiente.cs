using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace ObteRa.Tests
{
    /// <summary>
    /// Stand-in do PJBank e do middleware (stubs/servers PJBankServer) com o banco de dados do
    /// Ambiente. Os endereços fixos que o PJBank.VerificaLicenca escolhe pela licença chegam ao
    /// stand-in pelo proxy padrão do processo (a configuração defaultProxy do .NET), que aceita só o
    /// certificado deste stand-in.
    /// </summary>
    public sealed class PJBankAmbiente : IDisposable
    {
        public Ambiente Banco { get; } = new Ambiente();
        public PJBankServer Servidor { get; }
        private readonly string _pastaCertificado;
        private readonly IWebProxy _proxyAnterior;
        private readonly X509Certificate2 _certificado;
        private readonly string _confiavel;

        public PJBankAmbiente()
        {
            _pastaCertificado = Path.Combine(Path.GetTempPath(), "pjbank_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_pastaCertificado);
            // Certificado dos hosts fixos do código, confiável só para este usuário enquanto o teste roda (cert-sync)
            _certificado = PJBankServer.CertificadoLocal(_pastaCertificado, "middleware-api.example", "api.example", "pjbank.com.br");
            string pem = Path.Combine(_pastaCertificado, "pjbank.pem");
            PJBankServer.Executa("cert-sync", "--quiet --user " + pem);
            _confiavel = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs", "Trust",
                                      PJBankServer.Executa("openssl", "x509 -hash -noout -in " + pem).Trim() + ".0");
            Servidor = new PJBankServer(Ambiente.PortaLivre(), Ambiente.PortaLivre(), _certificado).Start();

            _proxyAnterior = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy(Servidor.ProxyUrl, false);
            Environment.SetEnvironmentVariable("http_proxy", Servidor.ProxyUrl);
            Environment.SetEnvironmentVariable("https_proxy", Servidor.ProxyUrl);
            ServicePointManager.ServerCertificateValidationCallback = ValidaCertificado;

            // Parâmetros do PJBank (sistema 50) e servidor do gerenciador de processos
            Banco.Parametros("GLB", "[PJB]PJBank_ddd", "11", "[PJB]PJBank_telefone", "30303030", "[PJB]PJBank_email", "financeiro@exemplo.com.br",
                             "[PJB]PJBank_dt_ult_consulta", DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd"),
                             "[PJB]PJBank_agencia_cliente", SolvaDex.CryptorEngine.Encrypt("1311", true));
            Banco.Resposta("glbServidorGerenciadorProcesso", Ambiente.Tabela("t", new[] { "id_servidor" }, new object[] { "3" }));
        }

        private bool ValidaCertificado(object remetente, X509Certificate certificado, X509Chain cadeia, SslPolicyErrors erros)
        {
            return certificado != null && certificado.GetCertHashString() == _certificado.GetCertHashString();
        }

        /// <summary>Tabela com colunas tipadas: nomes e tipos alternados ("id", typeof(int), ...).</summary>
        public static DataTable Tabela(string nome, object[] colunas, params object[][] linhas)
        {
            var t = new DataTable(nome);
            for (int i = 0; i < colunas.Length; i += 2)
                t.Columns.Add((string)colunas[i], (Type)colunas[i + 1]);
            foreach (object[] l in linhas)
                t.Rows.Add(l);
            return t;
        }

        public void Dispose()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
            WebRequest.DefaultWebProxy = _proxyAnterior;
            Environment.SetEnvironmentVariable("http_proxy", null);
            Environment.SetEnvironmentVariable("https_proxy", null);
            Servidor.Dispose();
            Banco.Dispose();
            try { File.Delete(_confiavel); } catch (IOException) { }
            try { Directory.Delete(_pastaCertificado, true); } catch (IOException) { }
        }
    }
}
