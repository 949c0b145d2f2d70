/*
 * Gives the same operations as the S3 classes over one Google Cloud Storage bucket and builds keys
 * with ArmazenamentoS3.Chave. The credential parsed from the service-account JSON is kept twice
 * over: once in the client used for listing and transfers, and once for signing read links.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using Google.Apis.Auth.OAuth2;
using Google.Cloud.Storage.V1;

namespace GoStorage
{
    /// <summary>
    /// Armazenamento de documentos em um bucket do Google Cloud Storage (credencial JSON da conta de serviço).
    /// A configuração Armazenamento_Url_Google, quando informada, troca o endereço da API JSON
    /// (https://storage.googleapis.com/storage/v1/).
    /// </summary>
    public class GoogleStorage : IDisposable
    {
        private readonly string _bucket;
        private readonly GoogleCredential _credencial;
        private readonly StorageClient _cliente;

        public GoogleStorage(string bucket, string json)
        {
            _bucket = bucket;
            _credencial = GoogleCredential.FromJson(json);
            // A missing setting leaves BaseUri null, so the builder keeps its default endpoint.
            _cliente = new StorageClientBuilder { Credential = _credencial, BaseUri = ConfigurationManager.AppSettings["Armazenamento_Url_Google"] }.Build();
        }

        public bool IsValidConnection()
        {
            try
            {
                // A missing bucket or denied access throws GoogleApiException, which becomes
                // false.
                return _cliente.GetBucket(_bucket) != null;
            }
            catch (Google.GoogleApiException)
            {
                return false;
            }
        }

        public List<string> ListarNomesArquivos(string caminho)
        {
            string prefixo = ArmazenamentoS3.Chave(caminho, string.Empty);
            // The "/" delimiter limits the listing to objects directly under the prefix. The
            // length filter drops a folder marker whose name equals the prefix.
            return _cliente.ListObjects(_bucket, prefixo, new ListObjectsOptions { Delimiter = "/" })
                .Select(o => o.Name.Substring(prefixo.Length))
                .Where(n => n.Length > 0)
                .ToList();
        }

        public void DownloadArquivo(string caminho, string nomeArquivo, Stream destino)
        {
            _cliente.DownloadObject(_bucket, ArmazenamentoS3.Chave(caminho, nomeArquivo), destino);
            if (destino.CanSeek)
                destino.Position = 0;
        }

        public void UploadArquivo(string caminho, string nomeArquivo, Stream arquivo)
        {
            if (arquivo.CanSeek)
                arquivo.Position = 0;
            // Uploads with a null content type after rewinding a seekable stream.
            _cliente.UploadObject(_bucket, ArmazenamentoS3.Chave(caminho, nomeArquivo), null, arquivo);
        }

        public void UploadArquivo(string caminho, string nomeArquivo, byte[] arquivo)
        {
            using (var ms = new MemoryStream(arquivo))
                UploadArquivo(caminho, nomeArquivo, ms);
        }

        public void ExcluirArquivo(string caminhoArquivo)
        {
            _cliente.DeleteObject(_bucket, ArmazenamentoS3.Chave(null, caminhoArquivo));
        }

        /// <summary>URL assinada de leitura válida até dataExpira.</summary>
        public string GerarLinkArquivo(string caminhoArquivo, DateTime dataExpira)
        {
            // The link lifetime is dataExpira minus local now, so dataExpira must be local time.
            // For example, now plus 2 hours gives a 2-hour link. A dataExpira already past gives a
            // negative span.
            return UrlSigner.FromCredential(_credencial).Sign(_bucket, ArmazenamentoS3.Chave(null, caminhoArquivo), dataExpira - DateTime.Now, HttpMethod.Get);
        }

        public void Dispose()
        {
            _cliente.Dispose();
        }
    }
}
