/*
 * Serializable holder of the document-storage settings: one group of properties per provider, with
 * Provedor choosing which group applies.
 */
using System;

namespace GoStorage
{
    /// <summary>
    /// Configuração do armazenamento de documentos lida dos parâmetros *_DOCTOS
    /// (ControleArmazenamento.CarregaParametros).
    /// </summary>
    [Serializable]
    public class Storage
    {
        /// <summary>
        /// Nullable, so null means no provider has been chosen yet.
        /// </summary>
        public ControleArmazenamento.TipoArmazenamento? Provedor { get; set; }
        public string AcessoAmazon { get; set; }
        public string SegredoAmazon { get; set; }
        public string RegiaoAmazon { get; set; }
        public string BucketAmazon { get; set; }
        public string ContaAzure { get; set; }
        public string ChaveAzure { get; set; }
        public string ContainerAzure { get; set; }
        public string JsonGoogle { get; set; }
        public string BucketGoogle { get; set; }
        public string ChaveAcessoOracle { get; set; }
        public string SegredoChaveAcessoOracle { get; set; }
        public string NamespaceOracle { get; set; }
        public string RegiaoOracle { get; set; }
        public string BucketOracle { get; set; }
    }
}
