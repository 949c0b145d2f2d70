using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Xunit;

namespace SyvaVia.Tests
{
    // ControleArmazenamento montado como o programa o monta (parâmetros *_DOCTOS do banco escolhem o
    // provedor) guardando, listando, lendo e excluindo documentos em cada nuvem, contra servidores locais:
    // s3rver (@20minutes/s3rver: Amazon S3 e Oracle pela API S3) e Azurite (Azure Blob), do npm em stubs/npm, e o stand-in
    // GoogleStorageServidor (stubs/servers). As configurações Armazenamento_Url_* apontam os clientes para eles.
    public class ArmazenamentoNuvemTests
    {
        private static readonly byte[] Ata = Encoding.UTF8.GetBytes("%PDF-1.4 ata da assembleia de 10/12/2026");
        private static readonly byte[] Boleto = Encoding.UTF8.GetBytes("%PDF-1.4 boleto 12/2026 \u00e1\u00e7\u00e3o \x00\x01\xff");

        /// <summary>Parâmetros do sistema lidos por ControleArmazenamento (pares chave, valor), como estão no banco.</summary>
        private static ControleArmazenamento Armazenamento(BancoStandIn banco, params string[] parametros)
        {
            Configuracao.Banco(banco, 85);
            var linhas = new List<object[]>();
            for (int i = 0; i < parametros.Length; i += 2)
                linhas.Add(new object[] { "0", parametros[i], parametros[i + 1], "" });
            banco.Resposta("CNDSP_PARAMSISTEMA_LISTA", new[] { "codigo", "chave", "valor", "descricao" }, linhas.ToArray());
            return new ControleArmazenamento(true, banco.StringConexao);
        }

        /// <summary>AppSetting posta durante o teste e retirada no fim.</summary>
        private static IDisposable Definicao(string chave, string valor)
        {
            Configuracao.Definir(chave, valor);
            return new Retirada(chave);
        }

        private sealed class Retirada : IDisposable
        {
            private readonly string _chave;
            public Retirada(string chave) { _chave = chave; }
            public void Dispose() { Configuracao.Definir(_chave, null); }
        }

        /// <summary>Segredos ficam cifrados nos parâmetros.</summary>
        private static string Cifrado(string valor)
        {
            return Convert.ToBase64String(Cryptography.Encrypt(valor));
        }

        private static void GuardaListaLeExclui(ControleArmazenamento armazenamento)
        {
            Assert.True(armazenamento.TemAcesso());
            armazenamento.EnviarArquivo(Ata, "condo12", "ata.pdf");
            armazenamento.EnviarArquivo(new MemoryStream(Boleto), "condo12", "boleto.pdf");

            var lido = new MemoryStream();
            armazenamento.GetArquivo("condo12", "ata.pdf", lido);
            Assert.Equal(Ata, lido.ToArray());

            armazenamento.ExcluirArquivo("condo12", "ata.pdf");
            Dictionary<string, Stream> restantes = armazenamento.GetTodosArquivos("condo12", true);
            Assert.Equal(new[] { "boleto.pdf" }, restantes.Keys.ToArray());
            Assert.Equal(Boleto, ((MemoryStream)restantes["boleto.pdf"]).ToArray());
            Assert.Empty(armazenamento.GetTodosArquivos("condo12"));
        }

        [Fact]
        public void Amazon_guarda_lista_le_e_exclui_no_s3()
        {
            using (var banco = new BancoStandIn())
            using (var s3 = EmuladorNpm.S3("documentos-condo"))
            using (Definicao("Armazenamento_Url_Amazon", s3.Url))
            {
                var armazenamento = Armazenamento(banco, "ARMAZENA_DOCTOS", "5", "ACESSO_AMAZON_DOCTOS", EmuladorNpm.AcessoS3,
                    "SEGREDO_AMAZON_DOCTOS", Cifrado(EmuladorNpm.SegredoS3), "BUCKET_AMAZON_DOCTOS", "documentos-condo", "REGIAO_AMAZON_DOCTOS", "sa-east-1");

                GuardaListaLeExclui(armazenamento);

                var outroBucket = Armazenamento(banco, "ARMAZENA_DOCTOS", "5", "ACESSO_AMAZON_DOCTOS", EmuladorNpm.AcessoS3,
                    "SEGREDO_AMAZON_DOCTOS", Cifrado(EmuladorNpm.SegredoS3), "BUCKET_AMAZON_DOCTOS", "nao-existe", "REGIAO_AMAZON_DOCTOS", "sa-east-1");
                Assert.False(outroBucket.TemAcesso());
            }
        }

        [Fact]
        public void Oracle_guarda_lista_le_e_exclui_pela_api_s3()
        {
            using (var banco = new BancoStandIn())
            using (var s3 = EmuladorNpm.S3("documentos-oci"))
            using (Definicao("Armazenamento_Url_Oracle", s3.Url))
            {
                var armazenamento = Armazenamento(banco, "ARMAZENA_DOCTOS", "7", "ACCESSKEYID_ORACLE_DOCTOS", EmuladorNpm.AcessoS3,
                    "SECRETACCESSKEY_ORACLE_DOCTOS", Cifrado(EmuladorNpm.SegredoS3), "NAMESPACE_ORACLE_DOCTOS", "condominio",
                    "REGION_ORACLE_DOCTOS", "sa-saopaulo-1", "BUCKET_ORACLE_DOCTOS", "documentos-oci");

                GuardaListaLeExclui(armazenamento);
            }
        }

        [Fact]
        public void Azure_guarda_lista_le_e_exclui_no_conteiner()
        {
            string chave = Convert.ToBase64String(Guid.NewGuid().ToByteArray().Concat(Guid.NewGuid().ToByteArray()).ToArray());
            using (var banco = new BancoStandIn())
            using (var azurite = EmuladorNpm.Azurite("condominio", chave))
            using (Definicao("Armazenamento_Url_Azure", azurite.Url + "condominio"))
            {
                new Azure.Storage.Blobs.BlobContainerClient(new Uri(azurite.Url + "condominio/documentos"),
                    new Azure.Storage.StorageSharedKeyCredential("condominio", chave)).Create();
                var armazenamento = Armazenamento(banco, "ARMAZENA_DOCTOS", "4", "CONTA_AZURE_DOCTOS", Cifrado("condominio"),
                    "CHAVE_AZURE_DOCTOS", Cifrado(chave), "CONTAINER_AZURE_DOCTOS", "documentos");

                GuardaListaLeExclui(armazenamento);
            }
        }

        [Fact]
        public void Google_guarda_lista_le_e_exclui_no_bucket()
        {
            using (var banco = new BancoStandIn())
            using (var gcs = new servers.GoogleStorageServidor("documentos-condo"))
            using (Definicao("Armazenamento_Url_Google", gcs.Url + "storage/v1/"))
            {
                var armazenamento = Armazenamento(banco, "ARMAZENA_DOCTOS", "6", "BUCKET_GOOGLE_DOCTOS", "documentos-condo",
                    "JSON_GOOGLE_DOCTOS", Cifrado(JsonContaServico(gcs.Url + "token")));

                GuardaListaLeExclui(armazenamento);
            }
        }

        [Fact]
        public void Armazenamento_em_branco_e_recusado()
        {
            using (var banco = new BancoStandIn())
            {
                var erro = Assert.Throws<Exception>(() => Armazenamento(banco, "ARMAZENA_DOCTOS", ""));
                Assert.Equal("Tipo de armazenamento não informado", erro.Message);
            }
        }

        /// <summary>JSON de uma conta de serviço feita para o teste (chave RSA nova, PKCS#8 em PEM) cujo token_uri é o do stand-in.</summary>
        private static string JsonContaServico(string urlToken)
        {
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                RSAParameters p = rsa.ExportParameters(true);
                byte[] zero = Der(0x02, new byte[] { 0 });
                byte[] chaveRsa = Der(0x30, zero, Inteiro(p.Modulus), Inteiro(p.Exponent), Inteiro(p.D), Inteiro(p.P), Inteiro(p.Q), Inteiro(p.DP), Inteiro(p.DQ), Inteiro(p.InverseQ));
                byte[] algoritmo = Der(0x30, new byte[] { 0x06, 0x09, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01 }, new byte[] { 0x05, 0x00 });
                byte[] pkcs8 = Der(0x30, zero, algoritmo, Der(0x04, chaveRsa));
                string pem = "-----BEGIN PRIVATE KEY-----\n" + Convert.ToBase64String(pkcs8, Base64FormattingOptions.InsertLineBreaks).Replace("\r", "") + "\n-----END PRIVATE KEY-----\n";
                return Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, string>
                {
                    { "type", "service_account" }, { "project_id", "condominio-teste" }, { "private_key_id", Guid.NewGuid().ToString("N") },
                    { "private_key", pem }, { "client_email", "documentos@condominio-teste.iam.gserviceaccount.com" }, { "client_id", "1" }, { "token_uri", urlToken }
                });
            }
        }

        private static byte[] Inteiro(byte[] semSinal)
        {
            byte[] v = semSinal.SkipWhile(b => b == 0).ToArray();
            if (v.Length == 0 || v[0] >= 0x80)
                v = new byte[] { 0 }.Concat(v).ToArray();
            return Der(0x02, v);
        }

        private static byte[] Der(byte marca, params byte[][] partes)
        {
            byte[] conteudo = partes.SelectMany(b => b).ToArray();
            var tamanho = new List<byte>();
            if (conteudo.Length < 0x80)
                tamanho.Add((byte)conteudo.Length);
            else
            {
                for (int n = conteudo.Length; n > 0; n >>= 8)
                    tamanho.Insert(0, (byte)(n & 0xFF));
                tamanho.Insert(0, (byte)(0x80 | tamanho.Count));
            }
            return new[] { marca }.Concat(tamanho).Concat(conteudo).ToArray();
        }
    }

    /// <summary>Emulador servido pelo npm (stubs/npm/node_modules), iniciado em 127.0.0.1 numa porta livre.</summary>
    public sealed class EmuladorNpm : IDisposable
    {
        // Credenciais de teste que o s3rver aceita (não são de conta alguma).
        public const string AcessoS3 = "S3RVER";
        public const string SegredoS3 = "S3RVER";

        private readonly Process _processo;
        private readonly string _pasta;

        /// <summary>Endereço base, terminado em "/".</summary>
        public string Url { get; }

        private EmuladorNpm(string programa, string argumentos, Dictionary<string, string> ambiente)
        {
            string npm = PastaNpm();
            string pacote = Path.Combine(npm, "node_modules", programa == "azurite-blob" ? "azurite" : "@20minutes/s3rver");
            if (!Directory.Exists(pacote))
                throw new InvalidOperationException(pacote + " não encontrado: rode (cd stubs/npm && npm ci --no-audit --no-fund)");
            if (programa == "s3rver.js")
            {
                argumentos = "\"" + Path.Combine(npm, programa) + "\" " + argumentos;
                programa = "node";
            }
            else
                programa = Path.Combine(npm, "node_modules", ".bin", programa);
            _pasta = Path.Combine(Path.GetTempPath(), "emulador_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_pasta);
            int porta = FtpTestes.ServidoresLocais.PortaLivre();
            Url = "http://127.0.0.1:" + porta + "/";
            var inicio = new ProcessStartInfo(programa, string.Format(argumentos, porta, _pasta))
            {
                UseShellExecute = false,
                WorkingDirectory = _pasta,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            foreach (var e in ambiente)
                inicio.EnvironmentVariables[e.Key] = e.Value;
            _processo = Process.Start(inicio);
            _processo.OutputDataReceived += (s, e) => { };
            _processo.ErrorDataReceived += (s, e) => { };
            _processo.BeginOutputReadLine();
            _processo.BeginErrorReadLine();
            // Node takes a while to load the emulator.
            FtpTestes.ServidoresLocais.AguardaPorta(porta, _processo, 300);
        }

        /// <summary>
        /// s3rver monta o caminho canônico de uma operação do bucket sem a barra final que o SDK .NET
        /// assina ("/bucket/"): a assinatura bem formada, da chave que ele conhece, é aceita assim mesmo.
        /// </summary>
        public static EmuladorNpm S3(string bucket)
        {
            return new EmuladorNpm("s3rver.js", "-a 127.0.0.1 -p {0} -d {1} --silent --allow-mismatched-signatures --configure-bucket " + bucket, new Dictionary<string, string>());
        }

        /// <summary>Conta e chave dadas (AZURITE_ACCOUNTS); a versão da API do SDK é mais nova que a que o Azurite conhece.</summary>
        public static EmuladorNpm Azurite(string conta, string chave)
        {
            return new EmuladorNpm("azurite-blob", "--blobHost 127.0.0.1 --blobPort {0} --inMemoryPersistence --extentMemoryLimit 64 --disableProductStyleUrl --disableTelemetry --skipApiVersionCheck --silent",
                new Dictionary<string, string> { { "AZURITE_ACCOUNTS", conta + ":" + chave } });
        }

        private static string PastaNpm()
        {
            for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "stubs", "npm", "package.json")))
                    return Path.Combine(d.FullName, "stubs", "npm");
            throw new InvalidOperationException("stubs/npm não encontrado acima de " + AppDomain.CurrentDomain.BaseDirectory);
        }

        public void Dispose()
        {
            try
            {
                if (!_processo.HasExited)
                {
                    _processo.Kill();
                    _processo.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException) { }
            try { Directory.Delete(_pasta, true); } catch (IOException) { }
        }
    }
}
