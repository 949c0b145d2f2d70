using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace GarviRix.Tests
{
    /// <summary>The NFS-e provider's A1 certificate: self-signed, made with openssl in a given folder, its CN naming the CNPJ.</summary>
    internal static class CertificadoPrestador
    {
        public static X509Certificate2 Criar(string pasta, string cnpj)
        {
            string pem = Path.Combine(pasta, "prestador");
            Executar("openssl", "req -x509 -newkey rsa:2048 -nodes -sha256 -days 30 -subj \"/CN=PRESTADOR TESTE:" + cnpj + "\" -addext keyUsage=critical,digitalSignature,nonRepudiation -keyout \"" + pem + ".key\" -out \"" + pem + ".crt\"");
            Executar("openssl", "pkcs12 -export -legacy -passout pass:1234 -inkey \"" + pem + ".key\" -in \"" + pem + ".crt\" -out \"" + pem + ".pfx\"");
            return new X509Certificate2(pem + ".pfx", "1234", X509KeyStorageFlags.Exportable);
        }

        private static void Executar(string programa, string argumentos)
        {
            ProcessStartInfo info = new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            using (Process processo = Process.Start(info))
            {
                string erro = processo.StandardError.ReadToEnd();
                processo.WaitForExit();
                if (processo.ExitCode != 0)
                    throw new InvalidOperationException(programa + " " + argumentos + ": " + erro);
            }
        }
    }
}
