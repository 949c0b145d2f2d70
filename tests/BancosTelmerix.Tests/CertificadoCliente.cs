using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace BancosTelmerix.Tests
{
    /// <summary>
    /// The client certificate Santander's registration looks up by name in the store: made by the
    /// test with openssl, imported with its key into the Mono CurrentUser "My" store (certmgr) and
    /// trusted for the user (cert-sync), removed again at the end.
    /// </summary>
    public sealed class CertificadoCliente : IDisposable
    {
        public const string Nome = "CONDOMINIO TESTE BANCOS LTDA:11222333000181";
        private const string Senha = "senha-pfx";

        private readonly string _pasta = Path.Combine(Path.GetTempPath(), "bancos_" + Guid.NewGuid().ToString("N"));
        private readonly Telmerix.Tests.ChaveNoRepositorioMono _chave;
        private readonly string _confiavel;
        private readonly X509Certificate2 _certificado;
        private readonly string _modulo;

        public CertificadoCliente()
        {
            Directory.CreateDirectory(_pasta);
            string chave = Path.Combine(_pasta, "chave.pem"), pem = Path.Combine(_pasta, "cert.pem"), pfx = Path.Combine(_pasta, "cert.pfx");
            // A self-signed certificate passes the store's validOnly search only with keyCertSign.
            Executa("openssl", "req -x509 -newkey rsa:2048 -nodes -days 30 -keyout " + chave + " -out " + pem +
                    " -subj \"/C=BR/O=ICP-Brasil/CN=" + Nome + "\" -addext \"keyUsage=critical,digitalSignature,keyEncipherment,keyCertSign\"");
            // Mono reads PKCS#12 with the older (3DES/SHA1) protection only.
            Executa("openssl", "pkcs12 -export -in " + pem + " -inkey " + chave + " -out " + pfx + " -passout pass:" + Senha +
                    " -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
            _certificado = new X509Certificate2(pfx, Senha);
            _modulo = Convert.ToBase64String(((System.Security.Cryptography.RSA)_certificado.PublicKey.Key).ExportParameters(false).Modulus);
            Executa("certmgr", "-add -c -p " + Senha + " My " + pfx);
            _chave = new Telmerix.Tests.ChaveNoRepositorioMono(_modulo, () => Executa("certmgr", "-add -c -p " + Senha + " My " + pfx));
            Executa("cert-sync", "--user " + pem);
            _confiavel = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs", "Trust",
                                      Executa("openssl", "x509 -hash -noout -in " + pem).Trim() + ".0");
        }

        public void Dispose()
        {
            foreach (StoreName nome in new[] { StoreName.My, StoreName.Root })
            {
                try
                {
                    X509Store store = new X509Store(nome, StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadWrite);
                    foreach (X509Certificate2 c in store.Certificates.Find(X509FindType.FindByThumbprint, _certificado.Thumbprint, false))
                        store.Remove(c);
                    store.Close();
                }
                catch (Exception) { }
            }
            try { File.Delete(_confiavel); } catch (Exception) { }
            // Only the key certmgr stored for this certificate (other tests may hold theirs there).
            _chave.Dispose();
            try { Directory.Delete(_pasta, true); } catch (Exception) { }
        }

        private static string Executa(string programa, string argumentos)
        {
            ProcessStartInfo psi = new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                var erro = p.StandardError.ReadToEndAsync();
                string saida = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException(programa + " falhou: " + erro.Result);
                return saida;
            }
        }
    }
}
