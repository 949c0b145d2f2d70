/*
 * The constructor works in a fixed order. openssl makes a key and a self-signed certificate, then
 * exports a PFX that Certificado is loaded from. certmgr imports the PFX into the store. A
 * ChaveNoRepositorioMono is made from the key's modulus and a callback that repeats the same
 * import. cert-sync then trusts the PEM, and the trust file's path comes from the openssl subject
 * hash. Dispose undoes these steps in turn and swallows each step's errors, so a failed removal
 * does not stop the ones after it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace PriveLin.Tests
{
    /// <summary>
    /// An ICP-Brasil style A1 certificate made by the test (openssl), as a PFX imported into the
    /// Mono CurrentUser "My" store with its key (certmgr) and trusted for the user (cert-sync), so
    /// that the store searches with validOnly find it. Removed again at the end.
    /// </summary>
    public sealed class CertificadoTeste : IDisposable
    {
        public const string Nome = "EMPRESA TESTE PRIVELIN LTDA:11222333000181";
        public const string SenhaPfx = "senha-pfx";

        public string Pasta { get; }
        public string ArquivoPfx { get; }
        public X509Certificate2 Certificado { get; }

        /// <summary>
        /// The path of the trust file, "&lt;subject hash&gt;.0" under the user's Mono Trust folder,
        /// which Dispose deletes.
        /// </summary>
        readonly string _confiavel;
        readonly Telmerix.Tests.ChaveNoRepositorioMono _chave;

        public CertificadoTeste()
        {
            Pasta = Path.Combine(Path.GetTempPath(), "privelin_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Pasta);
            string chave = Path.Combine(Pasta, "chave.pem"), pem = Path.Combine(Pasta, "cert.pem");
            ArquivoPfx = Path.Combine(Pasta, "cert.pfx");

            // -nodes leaves chave.pem unencrypted for the export step. The 30-day validity makes
            // the certificate current when the tests run.
            Executa("openssl", "req -x509 -newkey rsa:2048 -nodes -days 30 -keyout " + chave + " -out " + pem +
                    " -subj \"/C=BR/O=ICP-Brasil/OU=Certificado PJ A1/CN=" + Nome + "\"" +
                    " -addext \"keyUsage=critical,digitalSignature,nonRepudiation,keyEncipherment,keyCertSign\"");
            // Mono reads PKCS#12 with the older (3DES/SHA1) protection only
            Executa("openssl", "pkcs12 -export -in " + pem + " -inkey " + chave + " -out " + ArquivoPfx + " -passout pass:" + SenhaPfx +
                    " -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
            // Exportable keeps the private key usable in memory for the tests that take the
            // certificate object directly.
            Certificado = new X509Certificate2(ArquivoPfx, SenhaPfx, X509KeyStorageFlags.Exportable);

            Executa("certmgr", "-add -c -p " + SenhaPfx + " My " + ArquivoPfx);
            // The Base64 modulus of the public key identifies the key for ChaveNoRepositorioMono,
            // which gets a callback that repeats the same certmgr import.
            string modulo = Convert.ToBase64String(((System.Security.Cryptography.RSA)Certificado.PublicKey.Key).ExportParameters(false).Modulus);
            _chave = new Telmerix.Tests.ChaveNoRepositorioMono(modulo, () => Executa("certmgr", "-add -c -p " + SenhaPfx + " My " + ArquivoPfx));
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
                    var store = new X509Store(nome, StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadWrite);
                    // validOnly is false, so matching copies are removed whether or not they are
                    // valid.
                    foreach (var c in store.Certificates.Find(X509FindType.FindByThumbprint, Certificado.Thumbprint, false))
                        store.Remove(c);
                    store.Close();
                }
                catch (Exception) { }
            }
            try { File.Delete(_confiavel); } catch (Exception) { }
            // the key certmgr stored for the certificate
            _chave.Dispose();
            try { Directory.Delete(Pasta, true); } catch (Exception) { }
        }

        static string Executa(string programa, string argumentos)
        {
            var psi = new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                // Standard error is read asynchronously while standard output is read to the end,
                // so a child that fills either pipe cannot block the other read.
                var erro = p.StandardError.ReadToEndAsync();
                string saida = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // A nonzero exit code throws with the child's standard error text, which stops the
                // constructor at the failed step.
                if (p.ExitCode != 0)
                    throw new InvalidOperationException(programa + " falhou: " + erro.Result);
                return saida;
            }
        }
    }
}
