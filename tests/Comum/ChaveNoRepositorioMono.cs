using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace Telmerix.Tests
{
    /// <summary>
    /// The key of a test certificate imported into Mono's CurrentUser store (certmgr) lives in a file of
    /// ~/.config/.mono/keypairs, and Mono deletes that file when it finalizes an RSA object read from the
    /// store, now and then before the import has even returned; the store then hands out the
    /// certificate without its key. This waits for the file that holds the certificate's modulus
    /// (importing again while it is missing), writes it back whenever it disappears, and deletes it at
    /// the end. Shared by the certificate fixtures of the Bancos, PriveLin and RenriRo tests.
    /// </summary>
    public sealed class ChaveNoRepositorioMono : IDisposable
    {
        private static readonly string Pasta = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "keypairs");

        private readonly string _arquivo;
        private readonly Thread _guarda;
        private volatile bool _fim;

        /// <param name="modulo">the certificate's modulus in Base64, as the key file writes it</param>
        /// <param name="importar">imports the certificate with its key into the store again</param>
        public ChaveNoRepositorioMono(string modulo, Action importar)
        {
            for (int tentativa = 0; (_arquivo = Procura(modulo)) == null; tentativa++)
            {
                if (tentativa == 20)
                    throw new InvalidOperationException("A chave do certificado não ficou em " + Pasta);
                importar();
            }
            byte[] conteudo = File.ReadAllBytes(_arquivo);
            _guarda = new Thread(() =>
            {
                while (!_fim)
                {
                    if (!File.Exists(_arquivo))
                        try { File.WriteAllBytes(_arquivo, conteudo); } catch (Exception) { }
                    Thread.Sleep(1);
                }
            }) { IsBackground = true };
            _guarda.Start();
        }

        private static string Procura(string modulo)
        {
            if (!Directory.Exists(Pasta))
                return null;
            return Directory.GetFiles(Pasta).FirstOrDefault(arquivo =>
            {
                try { return File.ReadAllText(arquivo).Contains(modulo); }
                catch (Exception) { return false; }
            });
        }

        public void Dispose()
        {
            if (_fim)
                return;
            _fim = true;
            _guarda.Join();
            try { File.Delete(_arquivo); } catch (Exception) { }
        }
    }
}
