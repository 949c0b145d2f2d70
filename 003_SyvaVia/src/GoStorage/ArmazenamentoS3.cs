/*
 * Runs the document store over any S3-compatible bucket. The abstract base holds the client and
 * bucket, builds each object key with Chave, and does listing, download, upload, delete and signed
 * links. AmazonStorage and OracleStorage only pick the endpoint and credentials, and expose public
 * upload methods over the protected Enviar. AzureStorage and GoogleStorage reuse Chave, so a path
 * and file name give the same key on each provider.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;

namespace GoStorage
{
    /// <summary>
    /// Armazenamento de documentos em um bucket compatível com S3 (base do Amazon S3 e do Oracle
    /// Object Storage pela API de compatibilidade S3). As chaves são "caminho/arquivo".
    /// </summary>
    public abstract class ArmazenamentoS3 : IDisposable
    {
        private readonly IAmazonS3 _cliente;
        private readonly string _bucket;

        protected ArmazenamentoS3(IAmazonS3 cliente, string bucket)
        {
            _cliente = cliente;
            _bucket = bucket;
        }

        /// <summary>
        /// Trims trailing separators from the path, joins it to the name with "/", turns
        /// backslashes into slashes and drops a leading slash. Example: "\docs\lic1\" and "a.pdf"
        /// give "\docs\lic1/a.pdf", then "docs/lic1/a.pdf". An empty name gives a prefix ending in
        /// "/". An empty path only normalizes the name.
        /// </summary>
        internal static string Chave(string caminho, string nomeArquivo)
        {
            string chave = string.IsNullOrEmpty(caminho) ? nomeArquivo : caminho.TrimEnd('/', '\\') + "/" + nomeArquivo;
            return chave.Replace('\\', '/').TrimStart('/');
        }

        public bool IsValidConnection()
        {
            try
            {
                // Asks for at most one key, which still checks the credentials and the bucket.
                // Service errors give false, and other exceptions reach the caller.
                _cliente.ListObjectsV2(new ListObjectsV2Request { BucketName = _bucket, MaxKeys = 1 });
                return true;
            }
            catch (AmazonServiceException)
            {
                return false;
            }
        }

        /// <summary>Nomes (sem o caminho) dos arquivos diretamente no caminho.</summary>
        public List<string> ListarNomesArquivos(string caminho)
        {
            string prefixo = Chave(caminho, string.Empty);
            var nomes = new List<string>();
            // The "/" delimiter keeps keys in deeper folders out of S3Objects, so only files
            // directly under the prefix are listed.
            var pedido = new ListObjectsV2Request { BucketName = _bucket, Prefix = prefixo, Delimiter = "/" };
            ListObjectsV2Response resposta;
            do
            {
                resposta = _cliente.ListObjectsV2(pedido);
                // Drops the empty name that a folder marker object equal to the prefix would
                // leave.
                nomes.AddRange(resposta.S3Objects.Select(o => o.Key.Substring(prefixo.Length)).Where(n => n.Length > 0));
                // Follows the continuation token page by page until the response is no longer
                // truncated. A null IsTruncated also ends the loop.
                pedido.ContinuationToken = resposta.NextContinuationToken;
            } while (resposta.IsTruncated == true);
            return nomes;
        }

        public void DownloadArquivo(string caminho, string nomeArquivo, Stream destino)
        {
            using (GetObjectResponse resposta = _cliente.GetObject(_bucket, Chave(caminho, nomeArquivo)))
            using (Stream origem = resposta.ResponseStream)
            {
                // Copies from the destination's current position, then rewinds so the caller reads
                // from the start.
                origem.CopyTo(destino);
            }
            if (destino.CanSeek)
                destino.Position = 0;
        }

        protected void Enviar(string caminho, string nomeArquivo, Stream arquivo)
        {
            // Rewinds so a stream just written by the caller is sent whole. AutoCloseStream false
            // leaves the stream open for its owner.
            if (arquivo.CanSeek)
                arquivo.Position = 0;
            _cliente.PutObject(new PutObjectRequest { BucketName = _bucket, Key = Chave(caminho, nomeArquivo), InputStream = arquivo, AutoCloseStream = false });
        }

        public void ExcluirArquivo(string caminhoArquivo)
        {
            _cliente.DeleteObject(_bucket, Chave(null, caminhoArquivo));
        }

        /// <summary>URL assinada de leitura válida até dataExpira.</summary>
        public string GerarLinkArquivo(string caminhoArquivo, DateTime dataExpira)
        {
            return _cliente.GetPreSignedURL(new GetPreSignedUrlRequest { BucketName = _bucket, Key = Chave(null, caminhoArquivo), Expires = dataExpira, Verb = HttpVerb.GET });
        }

        public void Dispose()
        {
            _cliente.Dispose();
        }
    }

    /// <summary>
    /// Amazon S3 (chave de acesso, segredo, região e bucket). A configuração Armazenamento_Url_Amazon,
    /// quando informada, troca o endereço da região por outro servidor S3 (caminho no estilo path).
    /// </summary>
    public class AmazonStorage : ArmazenamentoS3
    {
        public AmazonStorage(string acesso, string segredo, string regiao, string bucket)
            : base(new AmazonS3Client(new BasicAWSCredentials(acesso, segredo), ConfiguracaoCliente(regiao)), bucket)
        {
        }

        /// <summary>
        /// Without Armazenamento_Url_Amazon, the region name picks the endpoint. With it, the URL
        /// is the server, the region only signs requests, and path style puts the bucket in the
        /// path rather than the host.
        /// </summary>
        private static AmazonS3Config ConfiguracaoCliente(string regiao)
        {
            string url = ConfigurationManager.AppSettings["Armazenamento_Url_Amazon"];
            if (string.IsNullOrEmpty(url))
                return new AmazonS3Config { RegionEndpoint = RegionEndpoint.GetBySystemName(regiao) };
            return new AmazonS3Config { ServiceURL = url, AuthenticationRegion = regiao, ForcePathStyle = true };
        }

        public void UploadArquivo_Stream(string caminho, string nomeArquivo, Stream arquivo)
        {
            Enviar(caminho, nomeArquivo, arquivo);
        }

        public void UploadArquivo_Byte(string caminho, string nomeArquivo, byte[] arquivo)
        {
            // The MemoryStream is disposed here because Enviar leaves closing to the caller.
            using (var ms = new MemoryStream(arquivo))
                Enviar(caminho, nomeArquivo, ms);
        }
    }

    /// <summary>
    /// Oracle Cloud Object Storage pela API compatível com S3
    /// (https://&lt;namespace&gt;.compat.objectstorage.&lt;região&gt;.oraclecloud.com, ou o endereço da
    /// configuração Armazenamento_Url_Oracle quando informada).
    /// </summary>
    public class OracleStorage : ArmazenamentoS3
    {
        /// <summary>
        /// The address is built from namespace and region only when Armazenamento_Url_Oracle is
        /// null. An empty setting is used as it stands.
        /// </summary>
        public OracleStorage(string chaveAcesso, string segredoChaveAcesso, string nomeEspaco, string regiao, string bucket)
            : base(new AmazonS3Client(new BasicAWSCredentials(chaveAcesso, segredoChaveAcesso), new AmazonS3Config
            {
                ServiceURL = ConfigurationManager.AppSettings["Armazenamento_Url_Oracle"] ?? "https://" + nomeEspaco + ".compat.objectstorage." + regiao + ".oraclecloud.com",
                AuthenticationRegion = regiao,
                ForcePathStyle = true
            }), bucket)
        {
        }

        public void UploadArquivo(string caminho, string nomeArquivo, Stream arquivo)
        {
            Enviar(caminho, nomeArquivo, arquivo);
        }

        public void UploadArquivo(string caminho, string nomeArquivo, byte[] arquivo)
        {
            using (var ms = new MemoryStream(arquivo))
                Enviar(caminho, nomeArquivo, ms);
        }
    }
}
