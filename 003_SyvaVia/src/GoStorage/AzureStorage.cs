/*
 * Gives the same operations as the S3 classes over one Azure blob container and builds keys with
 * ArmazenamentoS3.Chave, so paths match across providers. One container client, made in the
 * constructor from account and shared key, serves every call. It also signs the read links.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Azure.Storage;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Sas;

namespace GoStorage
{
    /// <summary>
    /// Armazenamento de documentos em um contêiner do Azure Blob Storage (conta e chave). O endereço do
    /// serviço de blobs da conta é https://&lt;conta&gt;.blob.core.windows.net, ou o da configuração
    /// Armazenamento_Url_Azure quando informada.
    /// </summary>
    public class AzureStorage : IDisposable
    {
        private readonly BlobContainerClient _container;

        public AzureStorage(string conta, string chave, string container)
        {
            // The container name is appended after trimming any trailing "/" from the base
            // address. The shared key credential is what lets GenerateSasUri sign links.
            _container = new BlobContainerClient(new Uri((ConfigurationManager.AppSettings["Armazenamento_Url_Azure"] ?? "https://" + conta + ".blob.core.windows.net").TrimEnd('/') + "/" + container), new StorageSharedKeyCredential(conta, chave));
        }

        public bool IsValidConnection()
        {
            try
            {
                // A missing container gives false from Exists. A failed request, such as a wrong
                // key, also gives false.
                return _container.Exists().Value;
            }
            catch (Azure.RequestFailedException)
            {
                return false;
            }
        }

        public List<string> ListarNomesArquivos(string caminho)
        {
            string prefixo = ArmazenamentoS3.Chave(caminho, string.Empty);
            // With the "/" delimiter, deeper folders come back as prefix items, which IsBlob
            // filters out.
            return _container.GetBlobsByHierarchy(BlobTraits.None, BlobStates.None, "/", prefixo)
                .Where(i => i.IsBlob)
                .Select(i => i.Blob.Name.Substring(prefixo.Length))
                .ToList();
        }

        public void DownloadArquivo(string caminho, string nomeArquivo, Stream destino)
        {
            _container.GetBlobClient(ArmazenamentoS3.Chave(caminho, nomeArquivo)).DownloadTo(destino);
            if (destino.CanSeek)
                destino.Position = 0;
        }

        public void UploadArquivoStream(string caminho, string nomeArquivo, Stream arquivo)
        {
            if (arquivo.CanSeek)
                arquivo.Position = 0;
            // Passing true overwrites an existing blob of the same key.
            _container.GetBlobClient(ArmazenamentoS3.Chave(caminho, nomeArquivo)).Upload(arquivo, true);
        }

        public void UploadArquivoByte(string caminho, string nomeArquivo, byte[] arquivo)
        {
            using (var ms = new MemoryStream(arquivo))
                UploadArquivoStream(caminho, nomeArquivo, ms);
        }

        public void ExcluirArquivo(string caminhoArquivo)
        {
            // DeleteIfExists means a missing blob raises no error.
            _container.GetBlobClient(ArmazenamentoS3.Chave(null, caminhoArquivo)).DeleteIfExists();
        }

        /// <summary>URL com SAS de leitura válida até dataExpira.</summary>
        public string GerarLinkArquivo(string caminhoArquivo, DateTime dataExpira)
        {
            // A Local or Unspecified dataExpira takes the machine's offset, and a Utc one takes a
            // zero offset.
            return _container.GetBlobClient(ArmazenamentoS3.Chave(null, caminhoArquivo)).GenerateSasUri(BlobSasPermissions.Read, new DateTimeOffset(dataExpira)).ToString();
        }

        /// <summary>
        /// BlobContainerClient is not IDisposable, so there is nothing to release here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
