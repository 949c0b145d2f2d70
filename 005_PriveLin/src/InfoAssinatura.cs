using System;

namespace PriveLin
{
    /// <summary>
    /// Dados de uma assinatura: o documento (XmlDocument ou Byte[]), o certificado, o modo e as
    /// opções (referência por Id, SHA-256, TAGs a assinar).
    /// </summary>
    /// <typeparam name="T">Tipo do documento assinado</typeparam>
    public class InfoAssinatura<T>
    {
        /// <summary>
        /// Documento a assinar, alterado no lugar
        /// </summary>
        public T Docto { get; set; }

        /// <summary>
        /// Certificado e chave usados
        /// </summary>
        public InfoCertificado InfoCert { get; set; }

        /// <summary>
        /// Indica se a referência aponta para o Id da TAG assinada
        /// </summary>
        public Boolean Ref { get; set; }

        /// <summary>
        /// Indica se a assinatura usa RSA-SHA256 (senão RSA-SHA1)
        /// </summary>
        public Boolean SHA256 { get; set; }

        /// <summary>
        /// TAGs a assinar
        /// </summary>
        public String[] TagAssinar { get; set; }

        /// <summary>
        /// Modo de assinatura
        /// </summary>
        public TipoAssinatura Tipo { get; set; }
    }
}
